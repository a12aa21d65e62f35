/*
 * Pooled road segment that scrolls toward negative z and, each time it is reused, fills its lanes
 * with enemies, an obstacle or a cube group. Init or InitTutorial builds the layout and then
 * activates the object, and MoveObj and StopObj switch the scrolling in Update on and off. Past z
 * = -10 a segment jumps back to z = 90, hides, and moves from Global._visibleObjs to the
 * Global._moveObjs pool. Setup reads the _isCube and _isFullRoad flags of earlier entries in
 * Global._visibleObjs to space cube groups apart and to keep full roads from following each other.
 */
using UnityEngine;
using DG.Tweening;

public class MoveObject : MonoBehaviour {
	
	/// <summary>
	/// Lane slots 0 to 2, reset to x = -3.9, 0 and 3.9 before setup; the code indexes all three, so
	/// the array needs at least three entries.
	/// </summary>
	public GameObject[] _enemies;
	public GameObject[] _hearts;
	public GameObject[] _cubes;

	/// <summary>
	/// Read by later segments' setup through Global._visibleObjs and cleared at the start of each
	/// setup; _isObstacle also selects full scroll speed in Update.
	/// </summary>
	public bool _isFullRoad;
	public bool _isCube;
	public bool _isObstacle;

	private Transform _transform;

	private bool _isRunning;

	private float offset;
	
	void Start() {
		_transform = transform;
	}
	
	public void InitTutorial(int tutorialNum) {
		SettingTutorial(tutorialNum);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The layout is built while the object is still inactive and only then shown.
	/// </summary>
	public void Init() {
		SettingObject();
		gameObject.SetActive(true);
	}
	
	public void MoveObj() {
		_isRunning = true;
	}
	
	public void StopObj() {
		_isRunning = false;
	}
	
	void Update() {
		if( !_isRunning ) {
			return;
		}

		// Non-obstacle segments move at 0.6 of obstacle speed: with ScrollSpeed 1, _screenSpeed 1
		// and a 0.02 s frame, a normal segment moves 0.06 units and an obstacle 0.1.
		if( !_isObstacle ) { 
			transform.Translate(Vector3.back * Global.ScrollSpeed * Global._screenSpeed * 5.0f * Time.deltaTime * 0.6f);
		}
		else { 
			transform.Translate(Vector3.back * Global.ScrollSpeed * Global._screenSpeed * 5.0f * Time.deltaTime);
		}

		// Parked back at z = 90 with x and y kept, hidden, and returned to the pool.
		if( transform.position.z < -10.0f ) {
			transform.position = new Vector3( transform.position.x, transform.position.y,  90.0f);
			gameObject.SetActive(false);

			Global._moveObjs.Add(this);
			Global._visibleObjs.Remove(this);

		}
	}


	private void SettingObject() {
		_isFullRoad = false;
		_isObstacle = false;
		_isCube = false;

		if( Global._gameType == GameType.Running ) { 
			SettingCubes();
			SettingEnemies();
		}
		else { 
			SettingObstacle();
		}

	}
	
	private void SettingCubes() {
		for( int i = 0; i < _cubes.Length; i++ ) { 
			_cubes[i].SetActive(false);
		}

		// Integer Random.Range excludes its upper bound, so rand is 1 to 49; a cube group is tried
		// only for 1, 2 or 3 (3 in 49), and that value picks the group.
		int rand = Random.Range(1, 50);

		if( rand <= 3 ) {
			// If this segment isn't listed, index stays 0 and no earlier segment is checked.
			int index = 0;
			for( int i = 0; i < Global._visibleObjs.Count; i++ ) { 
				if( Global._visibleObjs[i].Equals(this) ) { 
					index = i;
					break;
				}
			}

			// Any cube among the previous three segments cancels this one; index 5 checks 4, 3 and
			// 2, while index 1 checks only 0.
			bool isPrevCube = false;
			for( int i = 1; i <= 3; i++ ) { 
				if( (index - i) >= 0 ) { 
					if( Global._visibleObjs[index - i]._isCube) {
						isPrevCube = true;
						break;
					}	
				}
			}
			if( !isPrevCube ) { 
				if( rand == 1 ) { 
					_cubes[0].SetActive(true);

					// Each child of the group's first child is activated, its first child's
					// renderer shown and its second child hidden, the child layout MyCarScript's
					// Coin handling toggles.
					for( int i = 0; i < _cubes[0].transform.GetChild(0).childCount; i++ ) { 
						
						_cubes[0].transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
						_cubes[0].transform.GetChild(0).GetChild(i).GetChild (0).GetComponent<MeshRenderer>().enabled=true;
						_cubes[0].transform.GetChild(0).GetChild(i).GetChild (1).gameObject.SetActive(false);

					}

					_isCube = true;
				}
				else if( rand == 2 ) { 
					_cubes[1].SetActive(true);
					
					for( int i = 0; i < _cubes[1].transform.GetChild(0).childCount; i++ ) { 
						
						_cubes[1].transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
						_cubes[1].transform.GetChild(0).GetChild(i).GetChild (0).GetComponent<MeshRenderer>().enabled=true;
						_cubes[1].transform.GetChild(0).GetChild(i).GetChild (1).gameObject.SetActive(false);
						
					}
					
					_isCube = true;

				}
				else if( rand == 3 ) { 
					_cubes[2].SetActive(true);
					
					for( int i = 0; i < _cubes[2].transform.GetChild(0).childCount; i++ ) { 
						
						_cubes[2].transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
						_cubes[2].transform.GetChild(0).GetChild(i).GetChild (0).GetComponent<MeshRenderer>().enabled=true;
						_cubes[2].transform.GetChild(0).GetChild(i).GetChild (1).gameObject.SetActive(false);
						
					}
					
					_isCube = true;
				}
			}
		}
	}

	/// <summary>
	/// Same lane draw as SettingEnemies but with the obstacle mesh; _isObstacle makes Update use
	/// full speed.
	/// </summary>
	private void SettingObstacle() { 
		_isObstacle = true;
		
		for( int i = 0; i < _enemies.Length; i++ ) { 
			_enemies[i].SetActive(false);
		}
		// rand is 1 to 3 and activates slot rand - 1 as Left, Center or Right.
		int rand = Random.Range(1, 4);

		// Zero-length tweens put each slot back in its own lane before one is chosen.
		_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
		_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
		_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);
		
		if( rand == 1 ) { 
			_enemies[ rand - 1 ].SetActive(true);
			_enemies[ rand - 1 ].GetComponent<Enemy>()._carPos = MyCarPos.Left;
			_enemies[ rand - 1 ].GetComponent<Enemy>().ChangeObstacleMesh();
		}
		else if( rand == 2 ) { 
			_enemies[ rand - 1 ].SetActive(true);
			_enemies[ rand - 1 ].GetComponent<Enemy>()._carPos = MyCarPos.Center;
			_enemies[ rand - 1 ].GetComponent<Enemy>().ChangeObstacleMesh();
		}
		else if( rand == 3 ) { 
			_enemies[ rand - 1 ].SetActive(true);
			_enemies[ rand - 1 ].GetComponent<Enemy>()._carPos = MyCarPos.Right;
			_enemies[ rand - 1 ].GetComponent<Enemy>().ChangeObstacleMesh();
		}
		
		
	}

	private void SettingEnemies() {
		for( int i = 0; i < _enemies.Length; i++ ) { 
			_enemies[i].SetActive(false);
		}
		int rand = Random.Range(1, 4);

		_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
		_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
		_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);

		if( rand == 1 ) { 
			_enemies[ rand - 1 ].SetActive(true);
			_enemies[ rand - 1 ].GetComponent<Enemy>()._carPos = MyCarPos.Left;
			_enemies[ rand - 1 ].GetComponent<Enemy>().ChangeMesh();
		}
		else if( rand == 2 ) { 
			_enemies[ rand - 1 ].SetActive(true);
			_enemies[ rand - 1 ].GetComponent<Enemy>()._carPos = MyCarPos.Center;
			_enemies[ rand - 1 ].GetComponent<Enemy>().ChangeMesh();
		}
		else if( rand == 3 ) { 
			_enemies[ rand - 1 ].SetActive(true);
			_enemies[ rand - 1 ].GetComponent<Enemy>()._carPos = MyCarPos.Right;
			_enemies[ rand - 1 ].GetComponent<Enemy>().ChangeMesh();
		}

		//chance for full road
		if( Global._currentPass > 2 ) { 
			// Once Global._currentPass exceeds 2, a draw of 0 to 9 out of 0 to 100 (10 in 101) may
			// fill all three lanes.
			if( Random.Range(0, 101) < 10 ) { 
				int index = 0;
				for( int i = 0; i < Global._visibleObjs.Count; i++ ) { 
					if( Global._visibleObjs[i].Equals(this) ) { 
						index = i;
						break;
					}
				}
				// The previous segment must exist and not be a full road, so the first listed
				// segment never gets one.
				if( ( index - 1 ) >= 0 ) { 
					if( !Global._visibleObjs[index - 1]._isFullRoad )  { 
						// Adds the other two slots to the one chosen above, all on the normal
						// mesh; _carPos keeps its earlier value.
						_enemies[ 0 ].SetActive(true);
						_enemies[ 1 ].SetActive(true);
						_enemies[ 2 ].SetActive(true);
						
						_enemies[ 0 ].GetComponent<Enemy>().ChangeNormalMesh();
						_enemies[ 1 ].GetComponent<Enemy>().ChangeNormalMesh();
						_enemies[ 2 ].GetComponent<Enemy>().ChangeNormalMesh();

						_isFullRoad = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Scripted layouts for the listed step numbers; any other number leaves every enemy and cube
	/// hidden and all flags false.
	/// </summary>
	private void SettingTutorial(int tutorialNum) {
		_isFullRoad = false;
		_isObstacle = false;
		_isCube = false;

		for( int i = 0; i < _enemies.Length; i++ ) { 
			_enemies[i].SetActive(false);
		}

		for( int i = 0; i < _cubes.Length; i++ ) { 
			_cubes[i].SetActive(false);
		}
		
		if( tutorialNum == 0 ) {
			
			_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
			_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
			_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);
			
			_enemies[ 1 ].SetActive(true);
			_enemies[ 1 ].GetComponent<Enemy>()._carPos = MyCarPos.Center;
			_enemies[ 1 ].GetComponent<Enemy>().ChangeNormalMesh();
		}
		else if( tutorialNum == 3 ) { 
			
			_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
			_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
			_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);

			_enemies[ 0 ].SetActive(true);
			_enemies[ 0 ].GetComponent<Enemy>()._carPos = MyCarPos.Center;
			_enemies[ 0 ].GetComponent<Enemy>().ChangeNormalMesh();
		}
		else if( tutorialNum == 6 ) { 
			
			_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
			_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
			_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);

			// Same full-road rule as SettingEnemies, without the pass or chance checks.
			int index = 0;
			for( int i = 0; i < Global._visibleObjs.Count; i++ ) { 
				if( Global._visibleObjs[i].Equals(this) ) { 
					index = i;
					break;
				}
			}
			if( ( index - 1 ) >= 0 ) { 
				if( !Global._visibleObjs[index - 1]._isFullRoad )  { 
					_enemies[ 0 ].SetActive(true);
					_enemies[ 1 ].SetActive(true);
					_enemies[ 2 ].SetActive(true);
					
					_enemies[ 0 ].GetComponent<Enemy>().ChangeNormalMesh();
					_enemies[ 1 ].GetComponent<Enemy>().ChangeNormalMesh();
					_enemies[ 2 ].GetComponent<Enemy>().ChangeNormalMesh();

					_isFullRoad = true;
				}
			}
		}
		else if( tutorialNum == 9 ) { 
			
			_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
			_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
			_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);
			
			_enemies[ 2 ].SetActive(true);
			_enemies[ 2 ].GetComponent<Enemy>()._carPos = MyCarPos.Right;
			_enemies[ 2 ].GetComponent<Enemy>().ChangePoliceMesh1();
		}
		else if( tutorialNum == 12 ) { 
			_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
			_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
			_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);
			
			_enemies[ 0 ].SetActive(true);
			_enemies[ 0 ].GetComponent<Enemy>()._carPos = MyCarPos.Left;
			_enemies[ 0 ].GetComponent<Enemy>().ChangePoliceMesh2();
		}
		else if( tutorialNum == 15 ) { 
			// Same three-segment cube spacing as SettingCubes, always with group 2.
			int index = 0;
			for( int i = 0; i < Global._visibleObjs.Count; i++ ) { 
				if( Global._visibleObjs[i].Equals(this) ) { 
					index = i;
					break;
				}
			}
			
			bool isPrevCube = false;
			for( int i = 1; i <= 3; i++ ) { 
				if( (index - i) >= 0 ) { 
					if( Global._visibleObjs[index - i]._isCube) {
						isPrevCube = true;
						break;
					}	
				}
			}
			if( !isPrevCube ) { 
				_cubes[2].SetActive(true);
				
				for( int i = 0; i < _cubes[2].transform.GetChild(0).childCount; i++ ) { 
					
					_cubes[2].transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
					_cubes[2].transform.GetChild(0).GetChild(i).GetChild (0).GetComponent<MeshRenderer>().enabled=true;
					_cubes[2].transform.GetChild(0).GetChild(i).GetChild (1).gameObject.SetActive(false);
					
				}
				
				_isCube = true;
			}
		}
		else if( tutorialNum == 18 ) { 
			_enemies[ 0 ].transform.DOMoveX(-3.9f, 0.0f);
			_enemies[ 1 ].transform.DOMoveX(0.0f, 0.0f);
			_enemies[ 2 ].transform.DOMoveX(3.9f, 0.0f);
			
			_enemies[ 2 ].SetActive(true);
			_enemies[ 2 ].GetComponent<Enemy>()._carPos = MyCarPos.Center;
			_enemies[ 2 ].GetComponent<Enemy>().ChangeNormalMesh();
		}

	}
}
