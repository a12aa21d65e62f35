/*
 * Player car: picks its mesh and material from the selected car and its upgrade flag, pulses its
 * scale, and reacts to triggers. Enemy and Bullet contacts end the game outside the Tutorial
 * scene, Cube contacts call TouchScript, and Coin contacts hide the coin and count it. In
 * GamePlayScene, Update adds a point every tenth of a second while running, and every fifth play
 * loads an interstitial ad.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public enum MyCarPos
{
	Left,
	Center,
	Right,
}

public class MyCarScript : MonoBehaviour {
	public MyCarPos _currentPos = MyCarPos.Center;

	public MeshFilter _mesh;
	public Renderer _renderer;

	public GameObject _explosion;
	public ParticleSystemRenderer _particle;

	private static MyCarScript _instance;
	/// <summary>
	/// Returns the cached car, else the first one found in the scene, else a new persistent "MyCar"
	/// object.
	/// </summary>
	public static MyCarScript Instance{
		get{
			
			if(!_instance){
				
				_instance = (MyCarScript)FindObjectOfType(typeof(MyCarScript));
				if(!_instance)
				{
					
					_instance = new GameObject("MyCar").AddComponent(typeof(MyCarScript)) as MyCarScript;
					DontDestroyOnLoad(_instance);
					
				}
			}
			return _instance;
		}
	}
	private float _dtsum = 0.0f;

	public InterstitialAd _interstitial;

	// The body's scale as the scene sets it, for cars that are not mirrored.
	private Vector3 _meshScale;

	void Start() {

		// With _playCount 4, 5 is divisible by 5 and an ad is requested; this repeats at 9, 14 and
		// so on, and GameOver raises the count.
		if( Global._playCount > 0 ) { 
			if( ( ( Global._playCount + 1) % 5 ) == 0 )  {
				RequestInterstitial ();
			}
		}

		// Endless loop squashing x and y to 0.95 and back, 0.1 s each way.
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(transform.DOScale(new Vector3(0.95f, 0.95f, 1.0f), 0.1f));
		mySequence.Append(transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f));
		mySequence.SetLoops(-1);

		// Cached before Init so ChangeMesh can undo the mirrored scale set for upgraded cars 34 to
		// 37.
		_meshScale = _mesh.transform.localScale;
		Init();
	}

	private void Init() { 
		if( UserStatic._characterUpList[ MainResource._carProductNames[ Global._currentCarNum ] ] ) {

			if( Global._currentCarNum >= 34 && Global._currentCarNum <= 37) { 
				_mesh.transform.localScale = new Vector3(-0.8f, 0.6f, 0.8f);
			}
			 
			_mesh.mesh = MainResource._carMeshsUp[Global._currentCarNum];
			_renderer.material = MainResource._carMaterialsUp[Global._currentCarNum];
			
		}
		else { 
			_mesh.mesh = MainResource._carMeshs[Global._currentCarNum];
			_renderer.material = MainResource._carMaterials[Global._currentCarNum];
		}

		_particle.material.color = MainResource._carExplostionColors[Global._currentCarNum];
	}


	public void ChangeMesh() {
		// Restores the cached scale first so a previous mirrored car doesn't carry over.
		_mesh.transform.localScale = _meshScale;

		if( UserStatic._characterUpList[ MainResource._carProductNames[ Global._currentCarNum ] ] ) {

			if( Global._currentCarNum >= 34 && Global._currentCarNum <= 37) { 
				_mesh.transform.localScale = new Vector3(-0.8f, 0.6f, 0.8f);
			}
			
			_mesh.mesh = MainResource._carMeshsUp[Global._currentCarNum];
			_renderer.material = MainResource._carMaterialsUp[Global._currentCarNum];
			_particle.material.color = MainResource._carExplostionColors[Global._currentCarNum];
		}
		else { 
			_mesh.mesh = MainResource._carMeshs[Global._currentCarNum];
			_renderer.material = MainResource._carMaterials[Global._currentCarNum];
			_particle.material.color = MainResource._carExplostionColors[Global._currentCarNum];
		}
	}


	void OnTriggerEnter(Collider c) {
		// Stops repeat game-overs from later contacts.
		if( Global._gameType == GameType.GameOver ) {
			return;
		}
		if( c.CompareTag("Enemy") ) {
			// Enemies with _carNum above 9 are ignored except 100: 5 and 100 end the game, 12 does
			// not.
			if( c.GetComponent<Enemy>()._carNum > 9 && c.GetComponent<Enemy>()._carNum != 100 ) { 
				return;
			}

			if( Application.loadedLevelName != "Tutorial" ) { 
				GameOver();
			}
		}
		else if( c.CompareTag("Cube") ) { 
			TouchScript.Instance.OnTheTop();
		}
		else if( c.CompareTag("Coin")) {

			c.transform.GetChild (0).GetComponent<MeshRenderer>().enabled=false;
			c.transform.GetChild (1).gameObject.SetActive(true);

			if( Application.loadedLevelName != "Tutorial" ) { 
				Global._getCoin++;
				UIObjects.Instance._coinText.text = Global._getCoin.ToString();
			}

			SoundResource.Instance.OnCoin();
		}
		else if( c.CompareTag("Bullet") ) {
			if( Application.loadedLevelName != "Tutorial" ) { 
				GameOver();
			}
		}
	}

	private void GameOver() { 
		Camera.main.transform.DOPunchPosition(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 1.0f, false);

		_renderer.enabled = false;
		_explosion.SetActive(true);

		Global.GameOver();

		// Raised after Global.GameOver; Start reads this count for the ad cadence.
		Global._playCount++;

	}


	public void RequestInterstitial() { 

		string adUnitId = Define.AdMobGoogle;


		// Initialize an InterstitialAd.
		_interstitial = new InterstitialAd(adUnitId);
		
		// Register for ad events.
		_interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		_interstitial.AdClosed += HandleInterstitialClosed;
		
		// Load an interstitial ad.
		AdRequest request = new AdRequest.Builder().Build();
		_interstitial.LoadAd(request);
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		// The ad object is destroyed on load failure and on close.
		_interstitial.Destroy ();
	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosed event received");
		_interstitial.Destroy ();
	}

	void OnTriggerExit(Collider c) {
		if( c.CompareTag("Cube") ) { 
			TouchScript.Instance.MoveDown();
		}
	}
	
	void Update() {
		if( Application.loadedLevelName == "GamePlayScene" ) {
			_dtsum += Time.deltaTime;
			// Leftover time is dropped on reset: at 25 fps three frames (0.12 s) make one point,
			// about 8.3 points a second; _dtsum also resets when not running.
			if( _dtsum > 0.1f ) {
				if( Global._gameType == GameType.Running ) { 
					Global._currentScore += 1;

					UIObjects.Instance._scoreText.text = Global._currentScore.ToString();
					
					if( Global._currentScore > Global._bestScore ) {
						Global._bestScore = Global._currentScore;
						UIObjects.Instance._topScoreText.text = Global._bestScore.ToString();
					}

					Global.SetArchievement(Global._currentScore);
				}
				_dtsum = 0.0f;
			}
		}
	}
}
