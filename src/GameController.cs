using UnityEngine;

/// <summary>
/// Runs the GamePlayScene: fills the pools, keeps the scenery moving, hands out road segments and
/// posts, starts a run on the player's press and wires the result screen's buttons.
/// </summary>
public class GameController : MonoBehaviour
{
	public MoveObject[] _moveObjs;
	public Tree[] _leftTrees;
	public Tree[] _rightTrees;
	public Post[] _leftPosts;
	public Post[] _rightPosts;
	public Trees _trees;
	public GroundScroll[] _grounds;
	// How far a segment moves before the next one follows it: a segment's length.
	public float _segmentLength = 20f;

	private MoveObject _lastObj;
	private bool _isNewRecordShown;

	private static GameController _instance;
	public static GameController Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof(GameController)) as GameController;
				if (!_instance) {
					_instance = new GameObject("GameController").AddComponent(typeof(GameController)) as GameController;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		Global.SettingMap();
	}

	void Start()
	{
		Global.ClearAllList();
		Global._moveObjs.AddRange(_moveObjs);
		Global._moveLeftTrees.AddRange(_leftTrees);
		Global._moveRightTrees.AddRange(_rightTrees);
		Global._moveLeftPosts.AddRange(_leftPosts);
		Global._moveRightPosts.AddRange(_rightPosts);

		_trees.StartMoveTrees();
		for (int i = 0; i < _grounds.Length; i++) {
			_grounds[i].MoveOffset();
		}

		UIObjects.Instance._scoreText.text = Global._currentScore.ToString();
		UIObjects.Instance._topScoreText.text = Global._bestScore.ToString();
		UIObjects.Instance._coinText.text = Global._getCoin.ToString();

		UIObjects.Instance._continueBtn.onClick.AddListener(() => {
			Global.OnContinue();
			Application.LoadLevel("GamePlayScene");
		});
		UIObjects.Instance._reStartBtn.onClick.AddListener(Retry);
		UIObjects.Instance._reStart2Btn.onClick.AddListener(Retry);
		UIObjects.Instance._homeBtn.onClick.AddListener(() => {
			Global.OnRestart();
			Application.LoadLevel("GamePlayScene");
		});
		UIObjects.Instance._rankresultCloseBtn.onClick.AddListener(() => {
			UIObjects.Instance._rankingResultPanel.SetActive(false);
			Global.ShowNewRecordBg();
		});
		UIObjects.Instance._continueCloseBtn.onClick.AddListener(() => {
			UIObjects.Instance._continueBg.SetActive(false);
		});

		// A retry starts at once; a continue also goes back to the speed the crash stopped.
		if (Global._gameType == GameType.Retry) {
			Global.OnStart();
		} else if (Global._gameType == GameType.Continue) {
			Global.OnStart();
			Global.ScrollSpeed = Global._currentSpeed;
		}
	}

	private void Retry()
	{
		Global.OnRetry();
		Application.LoadLevel("GamePlayScene");
	}

	// The release of a tap, or of OK on a remote.
	public static bool IsPressed()
	{
		return Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.JoystickButton0);
	}

	void Update()
	{
		if (Global._gameType == GameType.Ready || Global._gameType == GameType.Running) {
			if (Global._gameType == GameType.Ready && IsPressed()) {
				Global.OnStart();
			}

			if (_lastObj == null || !_lastObj.gameObject.activeSelf || _lastObj.transform.position.z <= 90f - _segmentLength) {
				HandOut();
			}
		}

		// Only a panel that was up before this frame takes the press, not the one the press brought up.
		if (_isNewRecordShown && UIObjects.Instance._newRecordBg.activeSelf && IsPressed()) {
			UIObjects.Instance._newRecordBg.SetActive(false);
			Global.ShowResultBgs();
		}
		_isNewRecordShown = UIObjects.Instance._newRecordBg.activeSelf;
	}

	private void HandOut()
	{
		if (Global._moveObjs.Count == 0) {
			return;
		}

		MoveObject obj = Global._moveObjs[0];
		Global._moveObjs.RemoveAt(0);
		Global._visibleObjs.Add(obj);
		obj.Init();
		obj.MoveObj();
		_lastObj = obj;

		if (Global._gameType == GameType.Running) {
			Global._currentPass++;
		}

		if (PreLoadCars.Instance._posts.activeSelf && Global._moveLeftPosts.Count > 0 && Global._moveRightPosts.Count > 0) {
			Post left = Global._moveLeftPosts[0];
			Global._moveLeftPosts.RemoveAt(0);
			left.Init(PostPos.Left);
			left.MovePost();

			Post right = Global._moveRightPosts[0];
			Global._moveRightPosts.RemoveAt(0);
			right.Init(PostPos.Right);
			right.MovePost();
		}
	}

	public void StopAllObj()
	{
		for (int i = 0; i < _moveObjs.Length; i++) {
			_moveObjs[i].StopObj();
		}

		_trees.StopMoveTrees();
		for (int i = 0; i < _leftTrees.Length; i++) {
			_leftTrees[i].StopTree();
		}
		for (int i = 0; i < _rightTrees.Length; i++) {
			_rightTrees[i].StopTree();
		}

		for (int i = 0; i < _leftPosts.Length; i++) {
			_leftPosts[i].StopPost();
		}
		for (int i = 0; i < _rightPosts.Length; i++) {
			_rightPosts[i].StopPost();
		}

		for (int i = 0; i < _grounds.Length; i++) {
			_grounds[i].StopOffset();
		}
	}
}
