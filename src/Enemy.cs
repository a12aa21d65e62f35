using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A car on a road segment. _carNum tells what it is: 0-9 traffic, 10 and up a parked obstacle that
/// the player's car passes through, 100 the police.
/// </summary>
public class Enemy : MonoBehaviour {
	public MyCarPos _carPos;
	public int _carNum;

	public MeshFilter _mesh;
	public Renderer _renderer;

	public List<Mesh> _carMeshs = new List<Mesh>();
	public List<Material> _carMaterials = new List<Material>();
	public List<Mesh> _obstacleMeshs = new List<Mesh>();
	public List<Material> _obstacleMaterials = new List<Material>();
	public List<Mesh> _policeMeshs = new List<Mesh>();
	public List<Material> _policeMaterials = new List<Material>();

	// Any car, the police included: one chance in eleven.
	public void ChangeMesh() {
		int r = Random.Range(0, 11);
		if( r == 10 ) {
			if( Random.Range(0, 2) == 0 ) {
				ChangePoliceMesh1();
			}
			else {
				ChangePoliceMesh2();
			}
			return;
		}

		_carNum = r;
		_mesh.mesh = _carMeshs[r];
		_renderer.material = _carMaterials[r];
	}

	public void ChangeNormalMesh() {
		_carNum = Random.Range(0, 10);
		_mesh.mesh = _carMeshs[_carNum];
		_renderer.material = _carMaterials[_carNum];
	}

	public void ChangeObstacleMesh() {
		int r = Random.Range(0, _obstacleMeshs.Count);
		_carNum = 10 + r;
		_mesh.mesh = _obstacleMeshs[r];
		_renderer.material = _obstacleMaterials[r];
	}

	public void ChangePoliceMesh1() {
		_carNum = 100;
		_mesh.mesh = _policeMeshs[0];
		_renderer.material = _policeMaterials[0];
	}

	public void ChangePoliceMesh2() {
		_carNum = 100;
		_mesh.mesh = _policeMeshs[1];
		_renderer.material = _policeMaterials[1];
	}
}
