/*
 * Tests what follows a crash: saving, the tournament ranking panel, the results panel with its
 * continue countdown, the popups beside it and the interstitial. Each test reaches the ready
 * screen through Play, crashes by starting a run without steering, then steps game time with Host
 * and checks the panels in UIObjects. Buttons are pressed only through Click, which requires the
 * tab navigator to have that button selected already, so a test first moves the selection with
 * arrow keys. The online tests start a server per test or per stage and stop it in a finally
 * block.
 */
using System.Linq;
using System.Net;
using Example;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
	static UIObjects Ui { get { return UIObjects.Instance; } }

	// Starts a run and keeps the car in its lane until it crashes.
	static void RunIntoTraffic()
	{
		Play.Press(KeyCode.JoystickButton0);
		// No steering is done; Until fails the test when no crash comes within 30 s of game time.
		Play.Until(() => Global._gameType == GameType.GameOver);
	}

	// Past the new-record panel, when the run beat the saved best.
	static void ToResults()
	{
		Host.Run(0.1f);
		// Only a run that beats the saved best shows the new-record panel, and one confirm press
		// closes it before the results.
		if (Ui._newRecordBg.activeSelf) Play.Press(KeyCode.JoystickButton0);
		// Either restart button will do, as which one shows depends on whether the continue
		// countdown has ended.
		Assert.True(Ui._reStartBtn.gameObject.activeSelf || Ui._reStart2Btn.gameObject.activeSelf);
	}

	// Another player's launch on a new install, and a score sent to the running tournament.
	static void ScoresInTheTournament(string player, int score)
	{
		Play.ToReadyScreen(online: true, player: player);
		int remaining = 0;
		// Only the remaining-time callback matters here; a value above 0 means the server took the
		// score in a running tournament.
		Global.SetScore(score, r => remaining = r, w => { }, () => { });
		Play.Until(() => remaining > 0);
	}

	// Back to the ready screen as the home button goes, then a run into traffic.
	static void PlayAgain()
	{
		Global.OnRestart();
		Application.LoadLevel("GamePlayScene");
		Host.Run(0.1f);
		RunIntoTraffic();
	}

	static void Click(Button button)
	{
		// Fails instead of pressing a different button when the caller's arrow presses did not
		// select this one.
		Assert.Same(button, UITabNavigator.Instance.Selected);
		Play.Press(KeyCode.JoystickButton0);
	}

	[Fact]
	public void ACrashSavesShowsTheRankingThenTheResultsWithTheContinueCountdown()
	{
		Server.GameServer server = Play.StartServer();
		try
		{
			// Bob at 100000 and Ann at 1 put Zoë's crash score between them, so the panel expects
			// Bob, Zoë and Ann, with Zoë's own rank 2.
			ScoresInTheTournament("Bob", 100000);
			ScoresInTheTournament("Ann", 1);
			Play.ToReadyScreen(online: true, player: "Zoë");
			RunIntoTraffic();
			int score = Global._currentScore;
			Assert.True(Play.Car._explosion.activeSelf);
			Assert.True(SoundResource.Instance._carCrush.isPlaying);
			Assert.NotEqual(string.Empty, PlayerPrefs.GetString("UserData"));
			// The same score is also sent to the leaderboard, under Global.scoreBoardId.
			Assert.Equal(score, PlayGamesPlatform.Instance.scores[Global.scoreBoardId]);

			Play.Until(() => Ui._rankingResultPanel.activeSelf);
			Assert.Equal(new[] { "Bob", "100000", "Zoë", score.ToString(), "Ann", "1", "2", score.ToString() },
				new[] { Ui._goldName, Ui._goldScore, Ui._silverName, Ui._silverScore, Ui._bronzeName, Ui._bronzeScore, Ui._myRank, Ui._myScore }.Select(t => t.text));
			// The server's tournament runs 604800 s, which is 7 days, so the remaining time is
			// either the full 7 days or a few seconds less.
			Assert.Matches(@"^(7 days 00:00:00|6 days 23:\d\d:\d\d)$", Ui._resultRemainTime.text);

			Click(Ui._rankresultCloseBtn);
			Assert.False(Ui._rankingResultPanel.activeSelf);
			Assert.True(Ui._resultPanel.activeSelf);
			Assert.False(Ui._newRecordBg.activeSelf);
			Assert.True(Ui._freeCoinBg.activeSelf);
			Assert.True(Ui._continueBtn.gameObject.activeSelf);
			// After 1.05 s the countdown shows 4, so it starts at 5 and drops by one each second;
			// 4 s later it is at 0.
			Host.Run(1.05f);
			Assert.Equal("4", Ui._countdownText.text);
			Host.Run(4);
			Assert.Equal("0", Ui._countdownText.text);
			Host.Run(0.1f);
			// Once the countdown ends, continue and the first restart button hide and only the
			// second restart button stays.
			Assert.False(Ui._continueBtn.gameObject.activeSelf);
			Assert.False(Ui._reStartBtn.gameObject.activeSelf);
			Assert.False(Ui._countdownText.gameObject.activeSelf);
			Assert.True(Ui._reStart2Btn.gameObject.activeSelf);
		}
		finally
		{
			server.Stop();
		}
	}

	// With the server down at the launch there is no login, so a crash logs in first. Whatever the
	// server answers, or when it is gone, a crash ends in the results.
	[Fact]
	public void ACrashEndsInResultsWhateverTheServerAnswersAndLogsInFirstAfterALaunchWithout()
	{
		// FreePort has already pointed Define.ServerUrl at the new port, so with the server
		// stopped at once, every request at launch fails.
		Play.StartServer().Stop();
		Play.ToReadyScreen(online: true, player: "Zoë");
		RunIntoTraffic(); // the login fails
		Play.Until(() => Ui._resultPanel.activeSelf);
		Assert.Null(UserStatic.userData);

		Server.GameServer inBreak = Play.StartServer();
		try
		{
			// Moves this server past its 7-day tournament into the 3600 s break, so a score cannot
			// rank.
			inBreak.Skip(604800);
			PlayAgain(); // logs in, then the score waits for the next tournament
			Play.Until(() => Ui._resultPanel.activeSelf);
			// The first login on a new server gets user id 1.
			Assert.Equal(1, UserStatic.userData.userId);
			PlayAgain(); // logged in, the score waits
			Play.Until(() => Ui._resultPanel.activeSelf);
		}
		finally
		{
			inBreak.Stop();
		}
		// inBreak is stopped and the URL is unchanged, so this run's requests fail.
		PlayAgain(); // logged in, the score call fails
		Play.Until(() => Ui._resultPanel.activeSelf);

		// A restart clears userData while the launch still goes to the stopped server; only
		// afterwards does StartServer move Define.ServerUrl to a new port, so the crash below must
		// log in first.
		Play.Restart();
		Play.Scene("GamePlayScene");
		Assert.Null(UserStatic.userData);
		Server.GameServer server = Play.StartServer();
		try
		{
			RunIntoTraffic(); // logs in, then the score ranks
			Play.Until(() => Ui._rankingResultPanel.activeSelf);
			// Zoë is the only player on this new server, so she takes first place and the ranking
			// panel shows instead of the results.
			Assert.Equal("Zoë", Ui._goldName.text);
			Assert.False(Ui._resultPanel.activeSelf);
		}
		finally
		{
			server.Stop();
		}
		// AnswerWith also calls FreePort, which points the game at this listener; its answer gives
		// remaining time but only a status of 0 and no scores.
		HttpListener noScorePacket = Play.AnswerWith("{\"result_packet\":{\"status\":0},\"remaining_time\":\"100\"}");
		try
		{
			PlayAgain(); // a running tournament, but no score packet
			// The 5 s limit makes a wait for a ranking that never comes fail quickly.
			Play.Until(() => Ui._resultPanel.activeSelf, 5);
		}
		finally
		{
			noScorePacket.Stop();
		}
	}

	[Fact]
	public void ContinueKeepsTheScoreAndSpeedOnceThenRetryAndHomeResetTheRun()
	{
		Play.ToReadyScreen();
		RunIntoTraffic();
		Host.Run(0.1f);
		int score = Global._currentScore;
		// One press to the left selects the continue button, which Click then checks.
		Play.Press(KeyCode.LeftArrow);
		Click(Ui._continueBtn);
		Host.Step();
		Assert.Equal(GameType.Running, Global._gameType);
		Assert.Equal(Global._currentSpeed, Global.ScrollSpeed);
		// Continuing keeps the speed reached before the crash, 13 here, instead of the starting 5
		// that the home button restores below.
		Assert.Equal(13f, Global.ScrollSpeed);
		Assert.Equal(score.ToString(), Ui._scoreText.text);

		Play.Until(() => Global._gameType == GameType.GameOver);
		Assert.True(Global._currentScore > score);
		ToResults();
		// Continue is offered only once per run: after the second crash the results go straight to
		// the second restart button.
		Assert.False(Ui._continueBtn.gameObject.activeSelf);
		Assert.True(Ui._reStart2Btn.gameObject.activeSelf);
		Play.Press(KeyCode.LeftArrow);
		Click(Ui._reStart2Btn);
		Host.Step();
		Assert.Equal(GameType.Running, Global._gameType);
		Assert.Equal(0, Global._currentScore);

		Play.Until(() => Global._gameType == GameType.GameOver);
		ToResults();
		// Two presses to the left reach the home button.
		for (int i = 0; i < 2; i++) Play.Press(KeyCode.LeftArrow);
		Click(Ui._homeBtn);
		Host.Run(1);
		Assert.Equal(GameType.Ready, Global._gameType);
		Assert.Equal(5f, Global.ScrollSpeed);
		Assert.True(Ui._mainPanel.activeSelf);
		Assert.Equal("0", Ui._scoreText.text);
	}

	[Fact]
	public void TheNewRecordPanelShowsOnlyWhenTheRunBeatsTheSavedBest()
	{
		Play.ToReadyScreen();
		Global._bestScore = 3;
		// A saved best of 3 is beaten by any run that scores more than 3, so the new-record panel
		// is expected.
		UserStatic.SaveUserData();
		RunIntoTraffic();
		Assert.True(Ui._newRecordBg.activeSelf);
		Assert.Equal("Best Score\n" + Global._currentScore, Ui._newRecordBg.transform.GetChild(1).GetComponent<Text>().text);
		// While the new-record panel is open the free-coin popup waits, and it shows once the
		// panel is closed.
		Assert.False(Ui._freeCoinBg.activeSelf);
		Host.Run(0.1f);
		Play.Press(KeyCode.JoystickButton0);
		Assert.False(Ui._newRecordBg.activeSelf);
		Assert.True(Ui._freeCoinBg.activeSelf);

		Global.OnRestart();
		Application.LoadLevel("GamePlayScene");
		Host.Run(0.1f);
		// A best of 100000 is out of reach for this short run, so no new-record panel comes.
		Global._bestScore = 100000;
		UserStatic.SaveUserData();
		RunIntoTraffic();
		Assert.False(Ui._newRecordBg.activeSelf);
		Assert.True(Ui._freeCoinBg.activeSelf);
	}

	[Fact]
	public void ResultPopupsStackAtMostThreeAndSlideIntoPlace()
	{
		Play.ToReadyScreen();
		Global._getCoin = 150;
		RunIntoTraffic();
		Host.Run(0.7f);
		// Of the six popups three show, get car, free coin and the puzzle, and they stack 80 units
		// apart from the top: 150, 70 and -10.
		Assert.Equal(new[] { true, true, false, false, false, true },
			new[] { Ui._getCarBg, Ui._freeCoinBg, Ui._watchingAdBg, Ui._rateUsBg, Ui._shareBg, Ui._puzzleBg }.Select(p => p.activeSelf));
		Assert.Equal(150f, Ui._getCarBg.transform.localPosition.y, 1);
		Assert.Equal(70f, Ui._freeCoinBg.transform.localPosition.y, 1);
		Assert.Equal(-10f, Ui._puzzleBg.transform.localPosition.y, 1);
		Assert.True(Ui._puzzleBg.transform.GetChild(1).gameObject.activeSelf);

		// Free coins were taken a minute ago and an ad was watched: neither popup comes.
		long now = (long)(System.DateTime.UtcNow - new System.DateTime(2015, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
		PlayerPrefs.SetString("FreeCoinTime", JRHelper.Instance.EncryptParam((now - 60).ToString()));
		Global._getCoin = 0;
		UserStatic._isWatchedAd = true;
		Ui._getCarBg.SetActive(false);
		Ui._freeCoinBg.SetActive(false);
		Global.ShowResultBgs();
		Assert.False(Ui._freeCoinBg.activeSelf || Ui._watchingAdBg.activeSelf || Ui._getCarBg.activeSelf);
		Assert.True(Ui._shareBg.activeSelf);
		// ShowResultBgs clears the watched-ad flag, so the ad popup can come again on a later
		// result.
		Assert.False(UserStatic._isWatchedAd);
		Assert.False(Ui._puzzleBg.transform.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void EveryFifthPlayShowsTheLoadedInterstitial()
	{
		Server.GameServer server = Play.StartServer();
		try
		{
			Play.ToReadyScreen(online: true);
			// No interstitial is loaded on a normal launch; with the play count at 4, the next
			// launch loads one.
			Assert.Null(Play.Car._interstitial);
			Global._playCount = 4;
			Global.OnRestart();
			Application.LoadLevel("GamePlayScene");
			Host.Run(0.1f);
			Assert.True(Play.Car._interstitial.IsLoaded());
			RunIntoTraffic();
			// The crash raises the play count to 5, and the ad is still waiting while the ranking
			// panel is open.
			Assert.Equal(5, Global._playCount);
			Play.Until(() => Ui._rankingResultPanel.activeSelf);
			Assert.True(Play.Car._interstitial.IsLoaded());
			Click(Ui._rankresultCloseBtn);
			// Closing the ranking panel shows the ad, after which it is no longer loaded.
			Assert.False(Play.Car._interstitial.IsLoaded());
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ContinuePopupAndGetCarPopupComeWhenCalled()
	{
		Play.ToReadyScreen();
		RunIntoTraffic();
		Host.Run(0.7f);
		Assert.False(Ui._getCarBg.activeSelf);
		Global.ShowGetCar();
		Host.Run(0.7f);
		Assert.True(Ui._getCarBg.activeSelf);
		// After ShowGetCar the get-car popup slides to 60 + 4 × 30 − 3 × 80 = −60, and the
		// free-coin popup moves to 180.
		Assert.Equal(60 + 4 * 30 - 3 * 80, Ui._getCarBg.transform.localPosition.y, 1);
		Assert.Equal(180f, Ui._freeCoinBg.transform.localPosition.y, 1);
		Global.ShowGetCar();
		// A second call keeps the get-car button shown.
		Assert.True(Ui._getCarBtn.gameObject.activeSelf);

		Global.ShowContinueBg();
		Host.Run(0.6f);
		Assert.True(Ui._continueBg.activeSelf);
		// The continue popup slides to an anchored y of 20 within 0.6 s.
		Assert.Equal(20f, Ui._continueBg.GetComponent<RectTransform>().anchoredPosition.y, 1);
		Click(Ui._continueCloseBtn);
		Assert.False(Ui._continueBg.activeSelf);
	}
}
