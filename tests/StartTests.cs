using Example;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BrandLogoFadesInAndOutThenLoadsIntro()
	{
		Play.NewInstall();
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
		try
		{
			Play.NewInstall(online: true, player: "Zoë");
			Play.Scene("Tutorial");
			Assert.Equal("Zoë", Global._userName);
			Assert.Equal(1, UserStatic.userData.userId);
			Assert.Equal(Scenes.CarCount, MainResource._carProductNames.Count);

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

	[Fact]
	public void WithNoNetworkOrNoSignInTheLaunchStillGoesOn()
	{
		Play.NewInstall();
		Play.Scene("Tutorial");
		Assert.Null(UserStatic.userData);
		Assert.Equal(string.Empty, Global._userName);
	}
}
