/*
 * Checks the launch from a fresh install: the logo scene, then Intro, then the tutorial or the
 * game scene, with or without the local game server.
 */
using Example;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BrandLogoFadesInAndOutThenLoadsIntro()
	{
		Play.NewInstall();
		// The logo is fully opaque at 0.6 s and its scene is still loaded at 1.4 s. Intro loads no
		// earlier than 1.5 s.
		Host.Run(0.6f);
		Assert.Equal("BrirarenIntro", Application.loadedLevelName);
		Assert.Equal(1f, Scenes.logo.color.a, 2);
		Host.Run(0.8f);
		Assert.Equal("BrirarenIntro", Application.loadedLevelName);
		Play.Scene("Intro");
		Assert.True(Time.time >= 1.5f);
	}

	[Fact]
	public void FirstLaunchSignsInLogsInAndOpensTheTutorialThenLaterLaunchesOpenTheGame()
	{
		Server.GameServer server = Play.StartServer();
		// The finally block stops the server even when an assertion fails.
		try
		{
			Play.NewInstall(online: true, player: "Zoë");
			Play.Scene("Tutorial");
			Assert.Equal("Zoë", Global._userName);
			Assert.Equal(1, UserStatic.userData.userId);
			Assert.Equal(Scenes.CarCount, MainResource._carProductNames.Count);

			// With the saved flag, a restart opens the game scene and keeps user id 1.
			UserStatic._isNotFirstTime = true;
			UserStatic.SaveUserData();
			Play.Restart();
			Play.Scene("GamePlayScene");
			Assert.True(UserStatic._isNotFirstTime);
			Assert.Equal(1, UserStatic.userData.userId);
		}
		finally
		{
			server.Stop();
		}
	}

	// Without network a launch takes a few seconds of game time whether the player signs in or
	// not, well before the login Intro would try after 15 s.
	[Fact]
	public void WithNoNetworkTheLaunchGoesOnAtOnceSignedInOrNotAndStartsTheAnalytics()
	{
		string log = Play.Printed(() =>
		{
			Play.NewInstall();
			Play.Scene("Tutorial", 5);
		});
		Assert.Matches(@"(?s)\[analytics\] init.*\[analytics\] application start.*\[analytics\] session start", log);
		// Offline there is no user data, and the name stays empty unless a player signs in.
		Assert.Null(UserStatic.userData);
		Assert.Equal(string.Empty, Global._userName);

		Play.NewInstall(player: "Zoë");
		Play.Scene("Tutorial", 5);
		Assert.Equal("Zoë", Global._userName);
		Assert.Null(UserStatic.userData);
	}
}
