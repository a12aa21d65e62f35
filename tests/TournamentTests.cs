/*
 * Checks the tournament calls against the local game server: setting scores, loading the board,
 * claiming rewards and errors. Call resets the three callback results, sends one request with
 * success, waiting and error callbacks, then checks that the loading overlay shows while the
 * request runs and hides when it ends. Each assertion reads whichever result that request set.
 */
using Example;
using UnityEngine;
using Xunit;

public class TournamentTests
{
	/// <summary>
	/// -1 marks a callback that has not fired yet, and errors counts the error callbacks.
	/// </summary>
	int success = -1, waiting = -1, errors;

	void Call(System.Action<System.Action<int>, System.Action<int>, System.Action> call)
	{
		success = waiting = -1;
		errors = 0;
		call(s => success = s, w => waiting = w, () => errors++);
		Assert.True(Scenes.loading.activeSelf);
		// The wait ends at the first callback of any kind.
		Play.Until(() => success >= 0 || waiting >= 0 || errors > 0);
		Assert.False(Scenes.loading.activeSelf);
	}

	[Fact]
	public void ScoresBoardAndRewardsComeFromTheServersTournament()
	{
		// A week's tournament and an hour's break: no phase of the test can outlast its own.
		Server.GameServer server = Play.StartServer();
		try
		{
			Play.ToReadyScreen(online: true, player: "Zoë");
			Call((s, w, e) => Global.SetScore(120, s, w, e));
			// For a new tournament, the success value is just under 604800, a week in seconds.
			Assert.InRange(success, 604000, 604800);
			// Names are stored escaped, and JRHelper decodes them back.
			Assert.Equal(new[] { "Zo\\u00eb" }, UserStatic.resultData.top3Names);
			Assert.Equal("Zoë", JRHelper.Instance.DecodeEncodedNonAsciiCharacters(UserStatic.resultData.top3Names[0]));

			// Logging in with a new user id adds a second account, and its higher score of 200
			// ranks first.
			Global._userId = "other-account";
			Global._userName = "Bob";
			bool loggedIn = false;
			Global.LoginServer(() => loggedIn = true, () => { });
			Play.Until(() => loggedIn);
			Call((s, w, e) => Global.SetScore(200, s, w, e));
			Assert.Equal(new[] { "Bob", "Zo\\u00eb" }, UserStatic.resultData.top3Names);
			Assert.Equal(new[] { 200, 120 }, UserStatic.resultData.top3Scores);
			Assert.Equal(1, UserStatic.resultData.userRank);

			Call((s, w, e) => Global.LoadScoreList(s, w, e));
			Assert.Equal(new[] { "Bob", "Zo\\u00eb" }, UserStatic.scoreList.names);
			Assert.Equal(new[] { 1, 2 }, UserStatic.scoreList.ranks);
			Assert.Equal("300", Global._reward1);

			// Once the week is skipped, SetScore reports a wait of 0, and LoadScoreList reports
			// 2800 to 3600 seconds left of the hour's break.
			server.Skip(604800);
			Call((s, w, e) => Global.SetScore(500, s, w, e));
			Assert.Equal(0, waiting);
			Call((s, w, e) => Global.LoadScoreList(s, w, e));
			Assert.InRange(waiting, 2800, 3600);
			int rank = 0, reward = 0;
			Global.GetReward((r, c) => { rank = r; reward = c; }, () => errors++);
			Play.Until(() => rank > 0);
			Assert.Equal(300, reward);

			// A user id that never logged in makes SetScore and GetReward each fire the error
			// callback exactly once.
			Global._userId = "never-logged-in";
			Call((s, w, e) => Global.SetScore(1, s, w, e));
			Assert.Equal(1, errors);
			Call((s, w, e) => Global.GetReward((r, c) => s(r), e));
			Assert.Equal(1, errors);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RewardIsAnErrorBeforeAnyTournamentFinishedAndWhenTheServerIsDown()
	{
		Server.GameServer server = Play.StartServer();
		try
		{
			Play.ToReadyScreen(online: true);
			// Asking for a reward before any tournament has finished is an error.
			Call((s, w, e) => Global.GetReward((r, c) => s(r), e));
			Assert.Equal(1, errors);
		}
		finally
		{
			server.Stop();
		}
		// With the server stopped, loading the board fails and login calls its failure callback.
		Call((s, w, e) => Global.LoadScoreList(s, w, e));
		Assert.Equal(1, errors);
		bool failed = false;
		Global.LoginServer(() => { }, () => failed = true);
		Play.Until(() => failed);
	}
}
