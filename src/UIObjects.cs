/*
 * Holds the GamePlayScene's UI references, assigned in the inspector, and hands them to other code
 * through the static Instance. Instance returns the cached copy, or the first UIObjects it finds
 * in the loaded scenes. If there is none, it creates a bare one that survives scene loads and
 * whose fields are all unset.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GamePlayScene's panels, popups, buttons and texts.
/// </summary>
public class UIObjects : MonoBehaviour
{
	public GameObject _mainPanel;
	public Image _titleImg;
	public Text _scoreText;
	public Text _topScoreText;
	public Text _coinText;
	public Button _pauseBtn;
	public GameObject _windParticle1;
	public GameObject _windParticle2;

	public GameObject _rankingResultPanel;
	public Button _rankresultCloseBtn;
	public Text _goldName;
	public Text _goldScore;
	public Text _silverName;
	public Text _silverScore;
	public Text _bronzeName;
	public Text _bronzeScore;
	public Text _myRank;
	public Text _myScore;
	public Text _resultRemainTime;

	public GameObject _resultPanel;
	public GameObject _newRecordBg;
	public GameObject _continueBg;
	public Button _continueCloseBtn;
	public GameObject _getCarBg;
	public Button _getCarBtn;
	public GameObject _freeCoinBg;
	public Button _getCoinBtn;
	public Sprite _getCoinImg1;
	public Text _getCoinText;
	public GameObject _watchingAdBg;
	public GameObject _rateUsBg;
	public GameObject _shareBg;
	public GameObject _puzzleBg;

	public Button _likeBtn;
	public Button _rankingBtn;
	public Button _homeBtn;
	public Button _continueBtn;
	public Button _reStartBtn;
	public Button _reStart2Btn;
	public Button _achievementBtn;
	public Text _countdownText;

	private static UIObjects _instance;
	public static UIObjects Instance {
		get {
			if(!_instance) {
				// Unity's overloaded truth test treats a destroyed instance as false, so after its
				// scene unloads the next call searches again instead of returning the dead object.
				_instance = FindObjectOfType(typeof(UIObjects)) as UIObjects;
				if (!_instance) {
					_instance = new GameObject("UIObjects").AddComponent(typeof(UIObjects)) as UIObjects;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}
}
