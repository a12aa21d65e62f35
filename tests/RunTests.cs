/*
 * Checks the running game by pressing keys, tapping and swiping through the Play and Host helpers,
 * then running game time and asserting what changed in Global, the UI objects and the car. Most
 * tests start from the ready screen and check one area: the score, lane changes, jumps, cube
 * rides, segment pooling or scenery themes. They share the static game state, so each test first
 * resets it through Play.
 */
using System.Collections.Generic;
using Example;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void APressStartsTheRunAndTheScoreClimbsAboutTenASecond()
	{
		Play.ToReadyScreen(player: "Zoë");
		// A second on the ready screen leaves the score at 0, because scoring starts only with the
		// run.
		Host.Run(1);
		Assert.Equal(GameType.Ready, Global._gameType);
		Assert.Equal(0, Global._currentScore);

		// Joystick button 0 starts the run at a scroll speed of 13.
		Play.Press(KeyCode.JoystickButton0);
		Assert.Equal(GameType.Running, Global._gameType);
		Assert.Equal(13f, Global.ScrollSpeed);
		Host.Run(1);
		// The range 8 to 11 allows for frame timing around ten points a second.
		Assert.InRange(Global._currentScore, 8, 11);
		Assert.Equal(1200f, UIObjects.Instance._titleImg.rectTransform.anchoredPosition.x, 1);
		Assert.Equal(0f, Play.Car.transform.position.z, 2);
		Assert.Equal(Global._currentScore.ToString(), UIObjects.Instance._scoreText.text);
		// The best-score label shows the current score while that score is the highest so far,
		// which the last assertion also checks.
		Assert.Equal(Global._currentScore.ToString(), UIObjects.Instance._topScoreText.text);

		// Passing 200 must set that achievement's progress to 100 while the run goes on.
		Play.DriveUntil(() => Global._currentScore >= 201);
		Assert.Equal(GameType.Running, Global._gameType);
		Assert.Equal(100, PlayGamesPlatform.Instance.progress[Global.achievement200]);
		Assert.Equal(Global._currentScore, Global._bestScore);
	}

	[Fact]
	public void ArrowsAndSwipesChangeOneLaneAtATime()
	{
		Play.ToReadyScreen();
		Host.Tap();
		Play.Until(() => Global._gameType == GameType.Running);
		// Holding left for 0.35 s moves the car one lane to x = -3.9. The next left press leaves
		// it in the Left lane, so lane moves stop at the outer lanes.
		Play.Press(KeyCode.LeftArrow, 0.35f);
		Assert.Equal(-3.9f, Play.Car.transform.position.x, 2);
		Play.Press(KeyCode.LeftArrow);
		Assert.Equal(MyCarPos.Left, Play.Car._currentPos);
		// A swipe of 1 moves the car one lane right, here from Left to Center, and 0.1 s is enough
		// for the state to change.
		Host.Swipe(1);
		Host.Run(0.1f);
		Assert.Equal(MyCarPos.Center, Play.Car._currentPos);
		Host.Swipe(1);
		Host.Run(0.1f);
		// The second swipe already reached Right, so this press keeps the car at x = 3.9 instead
		// of going further.
		Play.Press(KeyCode.RightArrow, 0.35f);
		Assert.Equal(MyCarPos.Right, Play.Car._currentPos);
		Assert.Equal(3.9f, Play.Car.transform.position.x, 2);
		Host.Swipe(-1);
		Host.Run(0.1f);
		Assert.Equal(MyCarPos.Center, Play.Car._currentPos);
		Assert.Equal(GameType.Running, Global._gameType);
	}

	[Fact]
	public void JumpsByKeyAndTapLandBackOnTheRoad()
	{
		Play.ToReadyScreen();
		Play.Press(KeyCode.JoystickButton0);
		// After 0.25 s the car is near the top of its jump (4.5 to 5). Another 0.3 s lands it at
		// exactly 0.
		Play.Press(KeyCode.UpArrow, 0.25f);
		Assert.InRange(Play.Car.transform.position.y, 4.5f, 5f);
		Play.Press(KeyCode.UpArrow, 0.3f);
		Assert.Equal(0f, Play.Car.transform.position.y);
		// A tap jumps like the up key: the car is above 3 after 0.2 s and back on the road after
		// another 0.4 s.
		Host.Tap();
		Host.Run(0.2f);
		Assert.True(Play.Car.transform.position.y > 3);
		Host.Run(0.4f);
		Assert.Equal(0f, Play.Car.transform.position.y);

		// After a swipe, a quick tap lifted in the next frame, with no drag between, still jumps.
		Host.Swipe(1);
		Host.Run(0.4f);
		Engine.TouchDown(new Vector2(Screen.width / 2, Screen.height / 2));
		Host.Step();
		Engine.TouchUp();
		Host.Run(0.2f);
		Assert.True(Play.Car.transform.position.y > 3);
		Assert.Equal(GameType.Running, Global._gameType);
	}

	[Fact]
	public void ACubeLiftsTheCarOnTopItDropsAfterAndItsCoinsCount()
	{
		Play.ToReadyScreen();
		Play.Press(KeyCode.JoystickButton0);
		// The car rides a cube top at a height of 3.8, then falls back to 0, and the coins it
		// picked up show in the coin label.
		Play.DriveUntil(() => Play.Car.transform.position.y >= 3.7f);
		Assert.Equal(3.8f, Play.Car.transform.position.y, 2);
		Play.DriveUntil(() => Play.Car.transform.position.y == 0);
		Assert.True(Global._getCoin > 0);
		Assert.Equal(Global._getCoin.ToString(), UIObjects.Instance._coinText.text);
	}

	[Fact]
	public void ParkedTrafficPassesTheReadyCarAndSegmentsReturnToTheirPool()
	{
		Play.ToReadyScreen();
		// A handout is counted each time the newest visible segment changes. After 13 handouts, a
		// set smaller than the count means a segment came back from the pool.
		HashSet<MoveObject> handedOut = new HashSet<MoveObject>();
		int handouts = 0;
		MoveObject last = null;
		Play.Until(() =>
		{
			MoveObject newest = Global._visibleObjs[Global._visibleObjs.Count - 1];
			if (newest != last) { handouts++; handedOut.Add(last = newest); }
			return handouts > 12;
		});
		// The traffic scrolls while the game is still in the Ready state, and the car stays drawn.
		Assert.Equal(GameType.Ready, Global._gameType);
		Assert.True(Play.Car._renderer.enabled);
		// The pool and the visible list always hold 8 segments between them.
		Assert.Equal(8, Global._moveObjs.Count + Global._visibleObjs.Count);
		Assert.True(handedOut.Count < handouts);
	}

	[Fact]
	public void TheSceneryFollowsTheThemeOfTheCar()
	{
		Play.NewInstall();
		// This flag makes Intro open the game scene instead of the tutorial.
		UserStatic._isNotFirstTime = true;
		Play.Scene("Intro");
		// Car 24 gives background type 3: the old screen, a fence and no water, the ground3
		// texture and holloween trees.
		Global._currentCarNum = 24;
		Play.Scene("GamePlayScene");
		Host.Run(1);
		Assert.Equal(3, Global._backgroundType);
		Assert.True(PreLoadCars.Instance._oldScreen.activeSelf);
		Assert.False(PreLoadCars.Instance._leftSideWater.activeSelf);
		Assert.True(PreLoadCars.Instance._leftSideFence.activeSelf);
		GameController controller = (GameController)Object.FindObjectOfType(typeof(GameController));
		Assert.Equal("ground3", controller._grounds[0]._ground.mainTexture.name);
		Assert.Contains(controller._leftTrees, t => t.gameObject.activeSelf && t._mesh.mesh.name.StartsWith("holloween"));

		Global._currentCarNum = 9;
		// OnRestart and a reload with car 9 give background type 12 with lit posts.
		Global.OnRestart();
		Application.LoadLevel("GamePlayScene");
		Host.Run(1);
		Assert.Equal(12, Global._backgroundType);
		controller = (GameController)Object.FindObjectOfType(typeof(GameController));
		Assert.Contains(controller._leftPosts, p => p._pointLight.activeSelf);

		// A car chosen after an upgraded mirrored one (34 to 37) is not shown mirrored.
		Transform body = Play.Car._mesh.transform;
		Vector3 scale = body.localScale;
		// Marking car 35 as upgraded makes ChangeMesh flip the body to an x scale of -0.8.
		// Changing back to car 9 must restore the saved scale.
		UserStatic._characterUpList[MainResource._carProductNames[35]] = true;
		Global._currentCarNum = 35;
		Play.Car.ChangeMesh();
		Assert.Equal(-0.8f, body.localScale.x);
		Global._currentCarNum = 9;
		Play.Car.ChangeMesh();
		Assert.Equal(scale, body.localScale);
	}
}
