using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The move each tutorial step asks for; its value is the number of the step's hint panel.
/// </summary>
public enum TutorialCarType
{
	Right,
	Left,
	Jump,
	BulletLeft,
	BulletRight,
	BulletJump,
	Bullet,
}

/// <summary>
/// Runs the Tutorial scene: hands out segments numbered 0, 1, 2, ... and stops the road at each
/// step's segment until TouchScript sees the right move; the press after the last panel ends it.
/// </summary>
public class TutorialController : MonoBehaviour
{
	public MoveObject[] _moveObjs;
	public Tree[] _leftTrees;
	public Tree[] _rightTrees;
	public Trees _trees;
	public GroundScroll[] _grounds;
	public float _segmentLength = 20f;
	// A step's segment stops this far ahead of the car: near enough that the guided jump clears
	// it, far enough that a guided lane change clears the car ahead.
	public float _stopZ = 7.5f;
	// Each step's type is the one whose move takes the car out of that segment's hazard.
	private static readonly TutorialCarType[] _steps = {
		TutorialCarType.Right, TutorialCarType.Left, TutorialCarType.Jump, TutorialCarType.BulletRight,
		TutorialCarType.BulletLeft, TutorialCarType.BulletJump, TutorialCarType.Bullet,
	};

	private MoveObject _lastObj;
	private int _segmentNum = 0;
	private int _step = 0;
	// Segments 0, 3, ..., 18 hold a step each; they wait here until they come near the car.
	private List<MoveObject> _stepObjs = new List<MoveObject>();
	private bool _isLastPanelShown;

	private static TutorialController _instance;
	public static TutorialController Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof(TutorialController)) as TutorialController;
				if (!_instance) {
					_instance = new GameObject("TutorialController").AddComponent(typeof(TutorialController)) as TutorialController;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}

	void Start()
	{
		Global.ClearAllList();
		Global._moveObjs.AddRange(_moveObjs);
		Global._moveLeftTrees.AddRange(_leftTrees);
		Global._moveRightTrees.AddRange(_rightTrees);

		Global._gameType = GameType.Running;
		Global.ScrollSpeed = 10f;
		Global._isTutorialPanelOn = false;

		_trees.StartMoveTrees();
		for (int i = 0; i < _grounds.Length; i++) {
			_grounds[i].MoveOffset();
		}
	}

	void Update()
	{
		if ((_lastObj == null || !_lastObj.gameObject.activeSelf || _lastObj.transform.position.z <= 90f - _segmentLength) && Global._moveObjs.Count > 0) {
			MoveObject obj = Global._moveObjs[0];
			Global._moveObjs.RemoveAt(0);
			Global._visibleObjs.Add(obj);
			obj.InitTutorial(_segmentNum);
			obj.MoveObj();
			_lastObj = obj;

			if (_segmentNum % 3 == 0 && _segmentNum <= 18) {
				_stepObjs.Add(obj);
			}
			_segmentNum++;
		}

		if (_stepObjs.Count > 0 && !Global._isTutorialPanelOn && _stepObjs[0].transform.position.z <= _stopZ) {
			_stepObjs.RemoveAt(0);
			Global.ScrollSpeed = 0;
			Global._tutorialCarCount = (int)_steps[_step];
			Global._isTutorialPanelOn = true;

			GameObject[] panels = {
				TutorialUIObjects.Instance._tutorialPanel0, TutorialUIObjects.Instance._tutorialPanel1,
				TutorialUIObjects.Instance._tutorialPanel2, TutorialUIObjects.Instance._tutorialPanel3,
				TutorialUIObjects.Instance._tutorialPanel4, TutorialUIObjects.Instance._tutorialPanel5,
				TutorialUIObjects.Instance._tutorialPanel6,
			};
			panels[Global._tutorialCarCount].SetActive(true);

			if (_steps[_step] == TutorialCarType.Bullet) {
				TutorialBullet.Instance.ShowCaution();
			}
			_step++;
		}

		// Only a panel that was up before this frame takes the press.
		if (_isLastPanelShown && GameController.IsPressed()) {
			Global.OnRestart();
			UserStatic._isNotFirstTime = true;
			UserStatic.SaveUserData();
			Application.LoadLevel("GamePlayScene");
		}
		_isLastPanelShown = TutorialUIObjects.Instance._tutorialPanel7.activeSelf;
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

		for (int i = 0; i < _grounds.Length; i++) {
			_grounds[i].StopOffset();
		}
	}
}
