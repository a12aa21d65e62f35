/*
 * Holds the game's shared state (speed, score, coins, the current car, the moving-object lists and
 * live tween sequences) and the routines that move play between GameType phases. OnStart begins a
 * run. GameOver stops movement, saves user data and reports the score to the platform leaderboard
 * and, when online, to the tournament server; the result screens then come from ShowNewRecordBg
 * and ShowResultBgs. OnRestart, OnContinue and OnRetry each clear the object lists and kill every
 * tween before the next run. The server calls post a Base64-encoded JSON packet and answer through
 * success, waiting or error callbacks, storing what they parse in UserStatic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// Phase stored in Global._gameType. In this class OnRestart sets Ready, OnStart sets Running,
/// GameOver sets GameOver, OnContinue sets Continue and OnRetry sets Retry; Pause and GamePlay are
/// not assigned here.
/// </summary>
public enum GameType {
    Ready,
    Pause,
    Running,
    GameOver,
    GamePlay,
    Continue,
    Retry
};

/// <summary>
/// Every member is static, so one shared copy of this state lives for the whole app and survives
/// scene loads until something resets it.
/// </summary>
public class Global {
    // Google play game service
    public static string everyplayClientId = "YOUR_EVERYPLAY_CLIENT_ID";
    public static string everyplayClientSecret = "YOUR_EVERYPLAY_CLIENT_SECRET";
    public static string unityAdsGameIdAnd = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Leaderboard that GameOver reports this run's score to through Social.ReportScore.
    /// </summary>
    public static string scoreBoardId = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// The six achievement IDs are used only by SetArchievement, one per exact score threshold.
    /// </summary>
    public static string achievement200 = "YOUR_ACHIEVEMENT_200_ID";
    public static string achievement500 = "YOUR_ACHIEVEMENT_500_ID";
    public static string achievement1000 = "YOUR_ACHIEVEMENT_1000_ID";
    public static string achievement3000 = "YOUR_ACHIEVEMENT_3000_ID";
    public static string achievement6000 = "YOUR_ACHIEVEMENT_6000_ID";
    public static string achievement12000 = "YOUR_ACHIEVEMENT_12000_ID";

    /// <summary>
    /// Top-rank and reward texts filled as raw strings by LoadScoreList from the server's
    /// top_rewards field; they stay empty until a successful response carries that field.
    /// </summary>
    public static string _top1 = string.Empty;
    public static string _reward1 = string.Empty;
    public static string _top2 = string.Empty;
    public static string _reward2 = string.Empty;
    public static string _top3 = string.Empty;
    public static string _reward3 = string.Empty;

    /// <summary>
    /// Read by ShowNewRecordBg to decide when to show an interstitial ad; it is not incremented
    /// anywhere in this class.
    /// </summary>
    public static int _playCount = 0;

    /// <summary>
    /// Sent as account_id in every server packet; _userName goes out as user_name in SetScore.
    /// </summary>
    public static string _userId = string.Empty;
    public static string _userName = string.Empty;

    public static bool _isGameOpen = false;
    /// <summary>
    /// Written by SettingMap from _currentCarNum.
    /// </summary>
    public static int _backgroundType = 0;
    public static int _currentBg = 0;
    public static int _currentCarNum = 0;
    public static int _selectedCarNum = 0;
    public static GameType _gameType = GameType.Ready;
    /// <summary>
    /// Live scroll speed. OnRestart copies OriginalSpeed back into it, OnStart sets it to 13, and
    /// GameOver sets it to 0 after saving it into _currentSpeed.
    /// </summary>
    public static float ScrollSpeed = 5;
    public static float OriginalSpeed = 5;
    public static float _currentSpeed = 5;// 감속 전 게임 내 속도를 저장해둘 변수
    public static float _screenSpeed = 1;// 공격할때 전체 화면 속도 변화시켜줄 변수

    // tutorial
    public static int _tutorialCarCount = 0;
    public static bool _isTutorialPanelOn = false;

    public static bool _isNewRecord = false;

    /// <summary>
    /// The lists are created with capacity 40, so they do not reallocate until they pass 40
    /// entries; ClearAllList empties all of them.
    /// </summary>
    public static List<MoveObject> _moveObjs = new List<MoveObject>(40);
    public static List<Tree> _moveLeftTrees = new List<Tree>(40);
    public static List<Tree> _moveRightTrees = new List<Tree>(40);
    public static List<Rock> _moveLeftRocks = new List<Rock>(40);
    public static List<Rock> _moveRightRocks = new List<Rock>(40);
    public static List<Post> _moveLeftPosts = new List<Post>(40);
    public static List<Post> _moveRightPosts = new List<Post>(40);

    public static List<MoveObject> _visibleObjs = new List<MoveObject>();
    /// <summary>
    /// Tweens that GameOver, OnRestart, OnContinue and OnRetry kill one by one; the list itself is
    /// never cleared in this class.
    /// </summary>
    public static List<Sequence> _sequences = new List<Sequence>();

    /// <summary>
    /// Number of continues used in the current run. OnContinue adds one, OnRestart and OnRetry
    /// reset it, and ShowResultBgs offers the continue button only while it is 0.
    /// </summary>
    public static int _continueTime = 0;
    public static int _currentPass = 0;

    /// <summary>
    /// Result popups in stacking order; an entry's index decides its vertical position.
    /// ShowResultBgs rebuilds it and ShowGetCar may append to it.
    /// </summary>
    private static List<GameObject> popupLines = new List<GameObject>();

    private static int __getCoin = 0;
    /// <summary>
    /// The three score and coin properties only pass through their backing fields. _getCoin at 100
    /// or more unlocks the car popup and the puzzle button in ShowResultBgs.
    /// </summary>
    public static int _getCoin {
        get { return __getCoin; }
        set { __getCoin = value; }
    }

    private static int __currentScore = 0;
    public static int _currentScore {
        get { return __currentScore; }
        set { __currentScore = value; }
    }

    private static int __bestScore = 0;
    public static int _bestScore {
        get { return __bestScore; }
        set { __bestScore = value; }
    }

	/// <summary>
	/// Unlocks an achievement only when the score equals a threshold exactly, reporting 100 percent
	/// progress. A score that jumps from 199 to 201 reports nothing, so callers must pass each
	/// value the score takes. The callbacks ignore the result.
	/// </summary>
	public static void SetArchievement(int score)
	{
		if(score == 200)
		{
			Social.ReportProgress(achievement200, 100, (bool success) => {});
		}
		else if(score == 500)
		{
			Social.ReportProgress(achievement500, 100, (bool success) => {});
		}
		else if(score == 1000)
		{
			Social.ReportProgress(achievement1000, 100, (bool success) => {});
		}
		else if(score == 3000)
		{
			Social.ReportProgress(achievement3000, 100, (bool success) => {});
		}
		else if(score == 6000)
		{
			Social.ReportProgress(achievement6000, 100, (bool success) => {});
		}
		else if(score == 12000)
		{
			Social.ReportProgress(achievement12000, 100, (bool success) => {});
		}
		
	}

	/// <summary>
	/// Returns to the Ready phase. It resets score and continue counters, restores the base speed,
	/// stops moving objects through the controller of the loaded scene, empties the lists, then
	/// kills the tracked sequences and every other tween.
	/// </summary>
	public static void OnRestart()
	{
		_gameType = GameType.Ready;
		_currentScore = 0;
		_currentPass = 0;
		_continueTime = 0;
		_isNewRecord = false;
		
		// Undoes the 13 set by OnStart or the 0 set by GameOver.
		Global.ScrollSpeed = Global.OriginalSpeed;
		
		// Individual stop objects move
		if (Application.loadedLevelName == "Tutorial")
			TutorialController.Instance.StopAllObj ();
		else
			GameController.Instance.StopAllObj ();
		
		
		// The lists are emptied only after the controller's StopAllObj call.
		ClearAllList ();
		
		// Stop all objects
		for(int i=0; i<_sequences.Count; i++)
		{
			// Kill(false) stops the tween where it is, without jumping it to its end values.
			_sequences[i].Kill(false);
		}
		// KillAll also stops tweens never added to _sequences, such as the title, car and popup
		// tweens started in this class; Init then sets DOTween up again for the next run.
		DOTween.KillAll ();
		DOTween.Init ();
	}

    /// <summary>
    /// Called when the ready countdown ends. The run speed is a fixed 13 here rather than a value
    /// derived from OriginalSpeed.
    /// </summary>
    public static void OnStart() {
        // 게임 시작, 레디카운트 끝나면 호출
        ScrollSpeed = 13;
        // 최초 게임시작인 경우 이기록 갱신일때
        _isNewRecord = false;

		// Slides the title to anchored position (1200, 120) over half a second.
		UIObjects.Instance._titleImg.rectTransform.DOAnchorPos(new Vector2(1200, 120), 0.5f).SetEase(Ease.OutCubic);
		
        _gameType = GameType.Running;
        // This sequence, which moves the car to z = 0 over one second, is not added to _sequences,
        // so only DOTween.KillAll in the reset methods stops it.
        Sequence seq = DOTween.Sequence();
        seq.Append(MyCarScript.Instance.transform.DOMoveZ(0, 1));
        UIObjects.Instance._mainPanel.SetActive(false);
        UIObjects.Instance._pauseBtn.gameObject.SetActive(true);
        UIObjects.Instance._windParticle1.SetActive(true);
        UIObjects.Instance._windParticle2.SetActive(true);
        SoundResource.Instance.OffCarReady();
        SoundResource.Instance.OnCarGoing();
        SoundResource.Instance.OnCarBg();
    }

    /// <summary>
    /// Returns true for any reachability other than NotReachable, carrier data or local network
    /// alike; it says nothing about whether the server will answer.
    /// </summary>
    public static bool InternetStatus() {
        if (Application.internetReachability != NetworkReachability.NotReachable)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Ends a run. It silences the car sounds, hides the wind and pause button and stops all
    /// motion, decides whether a new record was set, saves, and reports the score. It then shows
    /// either the tournament ranking panel or, through ShowNewRecordBg, the local result screens.
    /// </summary>
    public static void GameOver() {
        SoundResource.Instance.OffCarReady();
        SoundResource.Instance.PauseCarBg();
        SoundResource.Instance.OffCarGoing();
        SoundResource.Instance.OnCarCrush();

        UIObjects.Instance._windParticle1.SetActive(false);
        UIObjects.Instance._windParticle2.SetActive(false);

        // The order matters: swapping these two lines would store 0 as the pre-crash speed.
        _currentSpeed = ScrollSpeed;// 부딫치면 속도는 0이 되니, 0이 되기 전 속도를 저장.
        Global.ScrollSpeed = 0;
        _gameType = GameType.GameOver;

        UIObjects.Instance._pauseBtn.gameObject.SetActive(false);

        TouchScript.Instance.Init();

        // Puts the car back in the center lane for the next run.
        MyCarScript.Instance._currentPos = MyCarPos.Center;

        for (int i = 0; i < _sequences.Count; i++)
            _sequences[i].Kill(false);

        // Saved user data is Base64 text that was then encrypted, so it is decrypted first and
        // Base64-decoded second. When nothing is saved, the empty string goes straight to
        // JSON.Parse, and the null check below covers a parse that gives no node.
        string savedUserData = PlayerPrefs.GetString("UserData", string.Empty);
        if (savedUserData != string.Empty) {
            savedUserData = JRHelper.Instance.Decrypt(savedUserData);
            savedUserData = JRHelper.Instance.DecodeBase64(savedUserData);
        }
        JSONNode UserNode = JSON.Parse(savedUserData);
        if (UserNode != null) {
            // Example: stored BestScore 800 and _bestScore 950 mark a new record. This runs before
            // UserStatic.SaveUserData, so it compares against what was stored before this save.
            if (Global._bestScore > UserNode["BestScore"].AsInt) {
                _isNewRecord = true;
            }
        }

        UserStatic.SaveUserData();

        // The platform leaderboard receives this run's score, not the best score; the outcome is
        // only logged.
        Social.ReportScore(_currentScore, scoreBoardId, (bool result) =>
        {
            if (result == true) {
                Debug.Log("Report score success");
            } else {
                Debug.Log("Report score Fail");
            }
        });

        // Offline play goes straight to ShowNewRecordBg. Online, a user with a positive userId
        // submits the score at once, and anyone else logs in first. Every waiting or error path
        // also ends in ShowNewRecordBg, but on success the ranking result panel is shown instead
        // and ShowNewRecordBg is not called here.
        if (Global.InternetStatus() == true) {
            if (UserStatic.userData != null && UserStatic.userData.userId > 0) {
                SetScore(_currentScore, (remain_time) => {
                    UIObjects.Instance._rankingResultPanel.SetActive(true);
                    UITabNavigator.Instance.SetSelectPosion(UIObjects.Instance._rankresultCloseBtn);

                    // Fills the gold, silver and bronze slots by index. With fewer than three
                    // names the remaining slots keep their old text, and names past the third are
                    // ignored. top3Scores is read at the same index, so it must be at least as
                    // long as top3Names.
                    for (int i = 0; i < UserStatic.resultData.top3Names.Count; i++) {
                        if (i == 0) {
                            UIObjects.Instance._goldName.text = JRHelper.Instance.DecodeEncodedNonAsciiCharacters(UserStatic.resultData.top3Names[i]);
                            UIObjects.Instance._goldScore.text = UserStatic.resultData.top3Scores[i].ToString();
                        } else if (i == 1) {
                            UIObjects.Instance._silverName.text = JRHelper.Instance.DecodeEncodedNonAsciiCharacters(UserStatic.resultData.top3Names[i]);
                            UIObjects.Instance._silverScore.text = UserStatic.resultData.top3Scores[i].ToString();
                        } else if (i == 2) {
                            UIObjects.Instance._bronzeName.text = JRHelper.Instance.DecodeEncodedNonAsciiCharacters(UserStatic.resultData.top3Names[i]);
                            UIObjects.Instance._bronzeScore.text = UserStatic.resultData.top3Scores[i].ToString();
                        }
                    }
                    UIObjects.Instance._myRank.text = UserStatic.resultData.userRank.ToString();
                    UIObjects.Instance._myScore.text = UserStatic.resultData.userScore.ToString();
                    // remain_time is in seconds; IntToTime turns it into a days and clock string.
                    UIObjects.Instance._resultRemainTime.text = IntToTime(remain_time);
                }, (start_time) => {
                    ShowNewRecordBg();
                }, () => {
                    ShowNewRecordBg();
                });
            }
            else {
                // LoginServer fills UserStatic.userData on success, which SetScore then needs for
                // support_id.
                LoginServer(() => {
                    SetScore(_currentScore, (remain_time) => {
                        UIObjects.Instance._rankingResultPanel.SetActive(true);
                        UITabNavigator.Instance.SetSelectPosion(UIObjects.Instance._rankresultCloseBtn);

                        for (int i = 0; i < UserStatic.resultData.top3Names.Count; i++) {
                            if (i == 0) {
                                UIObjects.Instance._goldName.text = JRHelper.Instance.DecodeEncodedNonAsciiCharacters(UserStatic.resultData.top3Names[i]);
                                UIObjects.Instance._goldScore.text = UserStatic.resultData.top3Scores[i].ToString();
                            } else if (i == 1) {
                                UIObjects.Instance._silverName.text = JRHelper.Instance.DecodeEncodedNonAsciiCharacters(UserStatic.resultData.top3Names[i]);
                                UIObjects.Instance._silverScore.text = UserStatic.resultData.top3Scores[i].ToString();
                            } else if (i == 2) {
                                UIObjects.Instance._bronzeName.text = JRHelper.Instance.DecodeEncodedNonAsciiCharacters(UserStatic.resultData.top3Names[i]);
                                UIObjects.Instance._bronzeScore.text = UserStatic.resultData.top3Scores[i].ToString();
                            }
                        }
                        UIObjects.Instance._myRank.text = UserStatic.resultData.userRank.ToString();
                        UIObjects.Instance._myScore.text = UserStatic.resultData.userScore.ToString();
                        UIObjects.Instance._resultRemainTime.text = IntToTime(remain_time);
                    }, (start_time) => {
                        ShowNewRecordBg();
                    }, () => {
                        ShowNewRecordBg();
                    });
                }, () => {
                    // Login failure or no connection still leads to the local result screens.
                    ShowNewRecordBg();
                });
            }
        }
        else {
            ShowNewRecordBg();
        }
    }

    /// <summary>
    /// Shows an interstitial on every fifth game (_playCount 5, 10, 15 and so on; 0 is excluded) if
    /// one is loaded. Then it shows either the new-record banner or, for a normal result, the popup
    /// stack from ShowResultBgs.
    /// </summary>
    public static void ShowNewRecordBg() {
        if (_playCount > 0 && _playCount % 5 == 0) {
            if (MyCarScript.Instance._interstitial != null && MyCarScript.Instance._interstitial.IsLoaded()) {
                MyCarScript.Instance._interstitial.Show();
            }
        }

        if (_isNewRecord) {
            UIObjects.Instance._resultPanel.SetActive(true);
            // The banner's second child must carry the Text that shows the best score.
            Text bestScore = UIObjects.Instance._newRecordBg.transform.GetChild(1).GetComponent<Text>();
            bestScore.text = string.Format("Best Score\n{0}", _bestScore);

            UIObjects.Instance._newRecordBg.SetActive(true);
            // The banner slides to anchored position (0, 20) over half a second, the same target
            // ShowContinueBg uses.
            UIObjects.Instance._newRecordBg.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 20), 0.5f).SetEase(Ease.OutCubic);
        }
        else {
            ShowResultBgs();
        }
    }

    public static void ShowContinueBg() {
        UIObjects.Instance._continueBg.SetActive(true);
        // Tab navigation starts on the continue panel's close button.
        UITabNavigator.Instance.SetSelectPosion(UIObjects.Instance._continueCloseBtn);
        UIObjects.Instance._continueBg.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 20), 0.5f).SetEase(Ease.OutCubic);
    }

    /// <summary>
    /// Builds the list of result popups, animates them into a stack, and sets up the end-of-game
    /// buttons. Times here are whole seconds counted from a fixed UTC epoch written in the code.
    /// </summary>
    public static void ShowResultBgs() {
        UIObjects.Instance._resultPanel.SetActive(true);
        DateTime epochStart = new System.DateTime(2015, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        long cur_time = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        int numResultBgs = 0;
        popupLines.Clear();

        // The last free-coin claim time is stored encrypted in the same way as the user data. The
        // default "0" skips decoding, so gap equals cur_time and the free coins count as
        // available. A decoded value that is not an integer makes long.Parse throw.
        string freeCoinTime = PlayerPrefs.GetString("FreeCoinTime", "0");
        if (freeCoinTime != "0") {
            freeCoinTime = JRHelper.Instance.Decrypt(freeCoinTime);
            freeCoinTime = JRHelper.Instance.DecodeBase64(freeCoinTime);
        }

        long gap = cur_time - long.Parse(freeCoinTime);

        bool getCarOn = false;
        // The car popup appears only with at least 100 coins while some character is still not
        // owned.
        if (_getCoin >= 100 && UserStatic._isAllCharacter == false) {
            popupLines.Add(UIObjects.Instance._getCarBg);
            numResultBgs++;
        }

        bool freeCoinBg = false;
        // 60 * 60 * 6 = 21600 seconds, six hours. A gap of 30000 shows the free-coin popup; 10000
        // does not.
        if (gap >= (60 * 60 * 6)) {
            UIObjects.Instance._getCoinBtn.image.sprite = UIObjects.Instance._getCoinImg1;
            UIObjects.Instance._getCoinBtn.enabled = true;
            UIObjects.Instance._getCoinText.text = LocalizationManager.GetTermTranslation("End_GetFreeCoin");
            // The font is looked up through the localized "Font" term, so the button text matches
            // the current language's font asset.
            UIObjects.Instance._getCoinText.font = LocalizationManager.FindAsset(LocalizationManager.GetTermTranslation("Font")) as Font;
            popupLines.Add(UIObjects.Instance._freeCoinBg);
            numResultBgs++;
            freeCoinBg = true;
        }

        bool watchingAdBg = false;
        // The ad popup is offered only when the free-coin popup was not, and no ad was watched
        // since the last result screen.
        if (freeCoinBg == false && UserStatic._isWatchedAd == false) {
            popupLines.Add(UIObjects.Instance._watchingAdBg);
            UIObjects.Instance._watchingAdBg.transform.GetChild(1).gameObject.SetActive(true);
            watchingAdBg = true;
            numResultBgs++;
        }

        // Clears the watched flag so the next result screen may offer the ad again.
        if (UserStatic._isWatchedAd)
            UserStatic._isWatchedAd = false;

        bool completePuzzle = true;
        // A car's puzzle has nine pieces, kept per car under its product name; any missing piece
        // marks it incomplete.
        for (int i = 0; i < 9; i++) {
            if (UserStatic._characterPuzzle[MainResource._carProductNames[_currentCarNum]][i] == false) {
                completePuzzle = false;
            }
        }

        bool puzzleBg = false;
        // An incomplete puzzle takes one of the three slots now, but its popup is appended last so
        // that it sits at the bottom.
        if (completePuzzle == false) {
            puzzleBg = true;
            numResultBgs++;
        }

        // 평점 팝업은 30% 확률로
        bool rateBg = false;
        // Range(1, 101) gives an integer from 1 to 100, so values up to 30 show the rate popup
        // about 30% of the time, and only while fewer than three slots are used and the player has
        // not rated.
        if (numResultBgs < 3 && UserStatic._isRated == false) {
            int rateRate = UnityEngine.Random.Range(1, 101);
            if (rateRate <= 30) {
                popupLines.Add(UIObjects.Instance._rateUsBg);
                rateBg = true;
                numResultBgs++;
            }
        }

        // The share popup fills a slot if one of the three is still free.
        if (numResultBgs < 3) {
            popupLines.Add(UIObjects.Instance._shareBg);
            numResultBgs++;
        }

        // The condition holds exactly when the current car's puzzle is incomplete.
        if (puzzleBg || (completePuzzle == false && (watchingAdBg || getCarOn))) {
            popupLines.Add(UIObjects.Instance._puzzleBg);
            // The puzzle popup's second child is a button shown only when at least 100 coins were
            // collected.
            if (_getCoin >= 100)
                UIObjects.Instance._puzzleBg.transform.GetChild(1).GetComponent<Button>().gameObject.SetActive(true);
            else
                UIObjects.Instance._puzzleBg.transform.GetChild(1).GetComponent<Button>().gameObject.SetActive(false);
        }

        // Each popup starts at y = -850 and rises to 60 + count*30 - index*80. With three popups
        // the targets are 150, 70 and -10; with four they are 180, 100, 20 and -60.
        for (int i = 0; i < popupLines.Count; i++) {
            GameObject targetObj = popupLines[i];
            targetObj.transform.localPosition = new Vector2(0, -850);
            targetObj.SetActive(true);

            targetObj.transform.DOLocalMoveY((60 + popupLines.Count * 30) - (i * 80), 0.6f).SetEase(Ease.OutCubic);
        }

        UIObjects.Instance._likeBtn.gameObject.SetActive(true);
        UIObjects.Instance._rankingBtn.gameObject.SetActive(true);
        UIObjects.Instance._homeBtn.gameObject.SetActive(true);

        // Continue is offered only once per run. The countdown shows 4 after one second and then
        // counts down each second to 0 at five seconds. At the end it swaps continue and restart
        // for reStart2Btn, so the chance to continue lasts about five seconds.
        if (_continueTime == 0) {
            UIObjects.Instance._continueBtn.gameObject.SetActive(true);
            UIObjects.Instance._reStartBtn.gameObject.SetActive(true);
            UIObjects.Instance._countdownText.gameObject.SetActive(true);

            Sequence sq = DOTween.Sequence();
            sq.AppendInterval(1);
            sq.AppendCallback(() => { UIObjects.Instance._countdownText.text = "4"; });
            sq.AppendInterval(1);
            sq.AppendCallback(() => { UIObjects.Instance._countdownText.text = "3"; });
            sq.AppendInterval(1);
            sq.AppendCallback(() => { UIObjects.Instance._countdownText.text = "2"; });
            sq.AppendInterval(1);
            sq.AppendCallback(() => { UIObjects.Instance._countdownText.text = "1"; });
            sq.AppendInterval(1);
            sq.AppendCallback(() => { UIObjects.Instance._countdownText.text = "0"; });
            sq.OnComplete(() => {
                UIObjects.Instance._reStartBtn.gameObject.SetActive(false);
                UIObjects.Instance._continueBtn.gameObject.SetActive(false);
                UIObjects.Instance._reStart2Btn.gameObject.SetActive(true);
                UIObjects.Instance._countdownText.gameObject.SetActive(false);
            });
        }
        else {
            // After a continue, only the second restart button is offered.
            UIObjects.Instance._reStart2Btn.gameObject.SetActive(true);
        }
        UIObjects.Instance._achievementBtn.gameObject.SetActive(true);
        // Tab navigation starts on the restart button.
        UITabNavigator.Instance.SetSelectPosion(UIObjects.Instance._reStartBtn);
    }

    /// <summary>
    /// Adds the car popup after the stack is already shown. It enters from y = -850 and the whole
    /// stack is laid out again for the new count, so with three popups becoming four the top one
    /// moves from 150 to 180. If the popup is already listed, only its button is made visible.
    /// </summary>
    public static void ShowGetCar() {
        if (popupLines.Contains(UIObjects.Instance._getCarBg) == false) {
            if (UserStatic._isAllCharacter == false) {
                popupLines.Add(UIObjects.Instance._getCarBg);
                GameObject targetObj = popupLines[popupLines.Count - 1];
                targetObj.transform.localPosition = new Vector2(0, -850);
                targetObj.SetActive(true);

                for (int i = 0; i < popupLines.Count; i++) {
                    popupLines[i].transform.DOLocalMoveY((60 + popupLines.Count * 30) - (i * 80), 0.6f).SetEase(Ease.OutCubic);
                }
            }
        }
        else {
            if (UIObjects.Instance._getCarBtn.gameObject.activeSelf == false) {
                UIObjects.Instance._getCarBtn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Resumes the run. Score and pass count are kept, and the raised _continueTime stops
    /// ShowResultBgs from offering another continue. Speed and controller objects are not touched
    /// here.
    /// </summary>
    public static void OnContinue() {
        // 이어하기
        _gameType = GameType.Continue;
        // default setting
        _isNewRecord = false;

        _continueTime += 1;

        ClearAllList();

        // Stop all objects
        for (int i = 0; i < _sequences.Count; i++) {
            _sequences[i].Kill(false);
        }

        DOTween.KillAll();
        DOTween.Init();
    }

    /// <summary>
    /// Resets score and counters like OnRestart but sets the Retry phase, and it neither restores
    /// ScrollSpeed nor calls the controller's StopAllObj.
    /// </summary>
    public static void OnRetry() {
        // 다시하기
        _gameType = GameType.Retry;
        // default setting
        _currentScore = 0;
        _currentPass = 0;
        _continueTime = 0;
        _isNewRecord = false;
        ClearAllList();

        // Stop all objects
        for (int i = 0; i < _sequences.Count; i++) {
            _sequences[i].Kill(false);
        }

        DOTween.KillAll();
        DOTween.Init();
    }

    /// <summary>
    /// Removes only the list entries; the objects they pointed to are not destroyed or disabled
    /// here.
    /// </summary>
    public static void ClearAllList() {
        _moveLeftRocks.Clear();
        _moveLeftTrees.Clear();
        _moveLeftPosts.Clear();
        _moveObjs.Clear();
        _moveRightRocks.Clear();
        _moveRightTrees.Clear();
        _moveRightPosts.Clear();
        _visibleObjs.Clear();
    }

    /// <summary>
    /// Maps the selected car number to a background type, with related car numbers sharing one. For
    /// example car 10 gives 12 and car 22 gives 10, while unlisted numbers such as 0, 1, 2, 16 or
    /// anything above 38 fall back to 0.
    /// </summary>
    public static void SettingMap() {
        if (_currentCarNum == 17 || _currentCarNum == 18)
            Global._backgroundType = 1;
        else if (_currentCarNum == 9 || _currentCarNum == 10 || _currentCarNum == 11)
            Global._backgroundType = 12;
        else if (_currentCarNum == 24 || _currentCarNum == 25 || _currentCarNum == 26)
            Global._backgroundType = 3;
        else if (_currentCarNum == 32 || _currentCarNum == 33)
            Global._backgroundType = 4;
        else if (_currentCarNum == 12 || _currentCarNum == 13)
            Global._backgroundType = 5;
        else if (_currentCarNum == 19 || _currentCarNum == 20 || _currentCarNum == 21)
            Global._backgroundType = 6;
        else if (_currentCarNum == 28 || _currentCarNum == 29 || _currentCarNum == 30)
            Global._backgroundType = 7;
        else if (_currentCarNum == 34 || _currentCarNum == 35 || _currentCarNum == 36 || _currentCarNum == 37)
            Global._backgroundType = 8;
        else if (_currentCarNum == 14 || _currentCarNum == 15)
            Global._backgroundType = 9;
        else if (_currentCarNum == 22)
            Global._backgroundType = 10;
        else if (_currentCarNum == 3 || _currentCarNum == 4 || _currentCarNum == 5)
            Global._backgroundType = 11;
        else if (_currentCarNum == 6 || _currentCarNum == 7 || _currentCarNum == 8)
            Global._backgroundType = 2;
        else if (_currentCarNum == 38)
            Global._backgroundType = 13;
        else if (_currentCarNum == 23 || _currentCarNum == 27 || _currentCarNum == 31)
            Global._backgroundType = 14;
        else
            Global._backgroundType = 0;
    }

    /// <summary>
    /// Asks the server for the player's tournament reward and shows the loading indicator until the
    /// reply arrives. Success needs result_packet with status 0 and a rank field. rank and reward
    /// are parsed only when they arrive as strings and otherwise stay 0.
    /// </summary>
    public static void GetReward(Action<int, int> success, Action error) {
        Indicator.Instance.ShowIndicator(true);
        JSONObject score_packet = new JSONObject(JSONObject.Type.OBJECT);
        // The device identifier is stripped of hyphens and lowercased, so "AB-12" becomes "ab12";
        // every packet in this class sends it in the same form.
        score_packet.AddField("device_id", SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower());
        score_packet.AddField("account_id", Global._userId);

        WWWForm wwwForm = new WWWForm();
        // The packet is compact JSON, Base64-encoded into one form field.
        wwwForm.AddField("score_packet", JRHelper.Instance.EncodeBase64(score_packet.Print(false)));

        JRHelper.Instance.POST(Define.ServerUrl + "/tournament/get_reward", wwwForm, (WWW www) =>
        {
            Indicator.Instance.ShowIndicator(false);

            JSONObject result_jobj = new JSONObject(www.text);
            if (result_jobj.HasField("result_packet")) {
                JSONObject result_packet = result_jobj["result_packet"];
                if (result_packet["status"].n == 0) {
                    if (result_jobj.HasField("rank")) {
                        int rank = 0;
                        if (result_jobj["rank"].IsString)
                            rank = int.Parse(result_jobj["rank"].str);

                        int reward = 0;
                        if (result_jobj.HasField("reward") && result_jobj["reward"].IsString)
                            reward = int.Parse(result_jobj["reward"].str);

                        success(rank, reward);
                    }
                    else {
                        error();
                    }
                }
                else {
                    error();
                }
            }
            else {
                error();
            }
        });
    }

    /// <summary>
    /// Submits a score to the tournament. GameOver passes _currentScore, not the best score.
    /// UserStatic.userData must already be set, because its supportId is read while the packet is
    /// built. A positive remaining_time with a score_packet fills resultData and calls success with
    /// the seconds left; zero or less calls waiting(0); any other shape calls error.
    /// </summary>
    public static void SetScore(int bestScore, Action<int> success, Action<int> waiting, Action error) {
        Indicator.Instance.ShowIndicator(true);
        JSONObject score_packet = new JSONObject(JSONObject.Type.OBJECT);
        score_packet.AddField("device_id", SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower());
        score_packet.AddField("account_id", Global._userId);
        score_packet.AddField("score", bestScore);
        score_packet.AddField("user_name", Global._userName);
        score_packet.AddField("support_id", UserStatic.userData.supportId);
        score_packet.AddField("country_code", JRHelper.Instance.UserLocaleCountryCode);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("score_packet", JRHelper.Instance.EncodeBase64(score_packet.Print(false)));

        JRHelper.Instance.POST(Define.ServerUrl + "/tournament/set_score", wwwForm, (WWW www) =>
                               {
            Indicator.Instance.ShowIndicator(false);

            JSONObject result_jobj = new JSONObject(www.text);
            if (result_jobj.HasField("result_packet")) {
                JSONObject result_packet = result_jobj["result_packet"];
                if (result_packet["status"].n == 0) {
                    if (result_jobj.HasField("remaining_time")) {
                        int remain_time = 0;
                        // A remaining_time that is not a string stays 0 and so leads to waiting
                        // rather than error.
                        if (result_jobj["remaining_time"].IsString)
                            remain_time = int.Parse(result_jobj["remaining_time"].str);

                        if (remain_time > 0) {
                            if (result_jobj.HasField("score_packet")) {
                                // resultData is created once and refilled on later calls.
                                if (UserStatic.resultData == null) {
                                    UserStatic.resultData = new TournamentResult();
                                }

                                UserStatic.resultData.SetResultData(result_jobj["score_packet"]);

                                success(remain_time);
                            }
                            else {
                                error();
                            }
                        }
                        else {
                            waiting(0);
                        }
                    }
                    else {
                        error();
                    }
                }
                else {
                    error();
                }
            }
            else {
                error();
            }
        });
    }

    /// <summary>
    /// Fetches the tournament leaderboard. Reward texts are stored whenever top_rewards is present,
    /// even if the reply later ends in error. A running tournament needs top_list for success; a
    /// finished or unstarted one needs start_time, and waiting receives it, or 0 if it is not a
    /// string.
    /// </summary>
    public static void LoadScoreList(Action<int> success, Action<int> waiting, Action error) {
        Indicator.Instance.ShowIndicator(true);
        JSONObject score_packet = new JSONObject(JSONObject.Type.OBJECT);
        score_packet.AddField("device_id", SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower());
        score_packet.AddField("account_id", Global._userId);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("score_packet", JRHelper.Instance.EncodeBase64(score_packet.Print(false)));

        JRHelper.Instance.POST(Define.ServerUrl + "/tournament/load_scores", wwwForm, (WWW www) =>
        {
            Indicator.Instance.ShowIndicator(false);

            JSONObject result_jobj = new JSONObject(www.text);
            if (result_jobj.HasField("result_packet")) {
                JSONObject result_packet = result_jobj["result_packet"];
                if (result_packet["status"].n == 0) {

                    //보상 정보
                    if (result_jobj.HasField("top_rewards")) {
                        Global._top1 = result_jobj["top_rewards"]["top1"].str;
                        Global._top2 = result_jobj["top_rewards"]["top2"].str;
                        Global._top3 = result_jobj["top_rewards"]["top3"].str;
                        Global._reward1 = result_jobj["top_rewards"]["reward1"].str;
                        Global._reward2 = result_jobj["top_rewards"]["reward2"].str;
                        Global._reward3 = result_jobj["top_rewards"]["reward3"].str;
                    }

                    if (result_jobj.HasField("remaining_time")) {
                        int remain_time = 0;
                        if (result_jobj["remaining_time"].IsString)
                            remain_time = int.Parse(result_jobj["remaining_time"].str);

                        if (remain_time > 0) {
                            if (result_jobj.HasField("top_list")) {

                                if (UserStatic.scoreList == null) {
                                    UserStatic.scoreList = new TournamentScoreList();
                                }
                                UserStatic.scoreList.SetScoreList(result_jobj["top_list"]);

                                success(remain_time);
                            }
                            else {
                                error();
                            }
                        }
                        else {
                            if (result_jobj.HasField("start_time")) {
                                int start_time = 0;
                                if (result_jobj["start_time"].IsString)
                                    start_time = int.Parse(result_jobj["start_time"].str);

                                waiting(start_time);
                            }
                            else {
                                error();
                            }
                        }
                    }
                    else {
                        error();
                    }
                }
                else {
                    error();
                }
            }
            else {
                error();
            }
        });
    }

    /// <summary>
    /// Logs in with device and app details. With no connection it calls error at once without
    /// sending anything. Unlike the tournament calls it does not show the loading indicator.
    /// </summary>
    public static void LoginServer(Action success, Action error) {
        if (Global.InternetStatus() == true) {
            JSONObject login_packet = new JSONObject(JSONObject.Type.OBJECT);
            login_packet.AddField("device_id", SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower());
            login_packet.AddField("account_id", Global._userId);
            login_packet.AddField("device_model", SystemInfo.deviceModel);
            login_packet.AddField("device_os", SystemInfo.operatingSystem);
            login_packet.AddField("os_version", JRHelper.Instance.OSVersion);
            login_packet.AddField("language", Application.systemLanguage.ToString());
            login_packet.AddField("bundle_id", Application.bundleIdentifier);
            login_packet.AddField("app_version", Application.version);
            login_packet.AddField("country_code", JRHelper.Instance.UserLocaleCountryCode);

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("login_packet", JRHelper.Instance.EncodeBase64(login_packet.Print(false)));

            JRHelper.Instance.POST(Define.ServerUrl + "/user/login", wwwForm, (WWW www) =>
                {
                    JSONObject result_jobj = new JSONObject(www.text);
                    if (result_jobj.HasField("result_packet")) {
                        JSONObject result_packet = result_jobj["result_packet"];

                        if (result_packet["status"].n == 0) {
                            if (result_jobj.HasField("user_packet")) {
                                // Each successful login replaces userData with a fresh User built
                                // from user_packet.
                                UserStatic.userData = new User();
                                UserStatic.userData.SetUserData(result_jobj["user_packet"]);

                                success();
                            }
                            else {
                                error();
                            }
                        }
                        else {
                            error();
                        }
                    }
                    else {
                        error();
                    }
                });
        }
        else {
            error();
        }
    }

    /// <summary>
    /// Example: 90061 seconds is 1 day, 1 hour, 1 minute and 1 second, giving "1 days 01:01:01".
    /// Days are not padded or capped, while the clock fields stay within 0 to 59 (hours within 0 to
    /// 23).
    /// </summary>
    public static string IntToTime(int timesec) {
        TimeSpan timespan = TimeSpan.FromSeconds(timesec);

        return string.Format("{0} days {1:00}:{2:00}:{3:00}", timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds);
   
    }
}
