using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds what a scene hands over: in Intro the per-car lists, copied once into MainResource; in
/// GamePlayScene the roadside scenery that Map switches per background.
/// </summary>
public class PreLoadCars : MonoBehaviour
{
	public List<Mesh> _carMeshs = new List<Mesh>();
	public List<Material> _carMaterials = new List<Material>();
	public List<Mesh> _carMeshsUp = new List<Mesh>();
	public List<Material> _carMaterialsUp = new List<Material>();
	public List<Color> _carExplostionColors = new List<Color>();
	public List<string> _carProductNames = new List<string>();
	public List<string> _carNames = new List<string>();

	public GameObject _oldScreen;
	public GameObject _rightSideWater;
	public GameObject _leftSideWater;
	public GameObject _rightSideField;
	public GameObject _leftSideField;
	public GameObject _rightSideFence;
	public GameObject _leftSideFence;
	public GameObject _rightSideBar;
	public GameObject _leftSideBar;
	public GameObject _rightFieldSideFence;
	public GameObject _leftFieldSideFence;
	public GameObject _posts;

	private static PreLoadCars _instance;
	public static PreLoadCars Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof(PreLoadCars)) as PreLoadCars;
				if (!_instance) {
					_instance = new GameObject("PreLoadCars").AddComponent(typeof(PreLoadCars)) as PreLoadCars;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// The car lists are copied only once; the player's record is read after them, since it is kept
	/// per car product name.
	/// </summary>
	public void SetMainResource()
	{
		if (!MainResource._isLoaded) {
			MainResource._carMeshs.AddRange(_carMeshs);
			MainResource._carMaterials.AddRange(_carMaterials);
			MainResource._carMeshsUp.AddRange(_carMeshsUp);
			MainResource._carMaterialsUp.AddRange(_carMaterialsUp);
			MainResource._carExplostionColors.AddRange(_carExplostionColors);
			MainResource._carProductNames.AddRange(_carProductNames);
			MainResource._carNames.AddRange(_carNames);
			MainResource._isLoaded = true;
		}

		UserStatic.LoadUserData();
	}
}
