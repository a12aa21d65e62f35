using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// The hint panel each step shows, and the move that takes the car out of its hazard.
	static readonly int[] Panels = { 0, 1, 2, 4, 3, 5, 6 };
	static readonly KeyCode[] Keys = {
		KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow,
		KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow };
	static readonly Action[] Touches = {
		() => Host.Swipe(-1), () => Host.Swipe(1), Host.Tap, () => Host.Swipe(-1),
		() => Host.Swipe(1), Host.Tap, () => Host.Swipe(-1) };

	static GameObject Panel(int number)
	{
		return (GameObject)typeof(TutorialUIObjects).GetField("_tutorialPanel" + number).GetValue(TutorialUIObjects.Instance);
	}

	// Runs the frames until done, failing if the car meets a car or police car at road height.
	static void Drive(Func<bool> done)
	{
		Play.Until(() =>
		{
			Vector3 car = Play.Car.transform.position;
			foreach (MoveObject segment in Global._visibleObjs)
				foreach (GameObject enemy in segment._enemies)
				{
					Vector3 d = enemy.transform.position - car;
					Assert.False(enemy.activeSelf && Math.Abs(d.x) < 2 && Math.Abs(d.z) < 4 && car.y < 2,
						"the car met " + segment.name + "/" + enemy.name + " at step " + Global._tutorialCarCount);
				}
			return done();
		});
	}

	// Plays the seven steps with the given moves, landing on the cube at the jump step before last.
	static void PlaySteps(Action<int> move)
	{
		Play.Scene("Tutorial");
		// The scene's first frame clears the road lists that the last scene left.
		Host.Step();
		for (int step = 0; step < 7; step++)
		{
			Drive(() => Global._isTutorialPanelOn);
			Assert.Equal(Panels[step], Global._tutorialCarCount);
			Assert.Equal(0, Global.ScrollSpeed);
			Assert.True(Panel(Panels[step]).activeSelf);
			if (step == 6)
			{
				Host.Step();
				Assert.Equal(1f, TutorialBullet.Instance._cautions[1].color.a);
			}
			move(step);
			Host.Run(0.05f);
			Assert.False(Global._isTutorialPanelOn);
			Assert.Equal(10f, Global.ScrollSpeed);
			Assert.False(Panel(Panels[step]).activeSelf);
			if (step == 5)
			{
				MoveObject cube = Global._visibleObjs.First(s => s._isCube);
				bool onTop = false;
				Drive(() => { onTop |= Math.Abs(Play.Car.transform.position.y - 3.8f) < 0.01f; return cube.transform.position.z < -6; });
				Assert.True(onTop);
				Transform coins = cube._cubes[2].transform.GetChild(0);
				for (int i = 0; i < coins.childCount; i++) Assert.False(coins.GetChild(i).GetChild(0).GetComponent<MeshRenderer>().enabled);
			}
		}
		Drive(() => Panel(7).activeSelf);
		Host.Run(1);
		Assert.Equal("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void SevenGuidedStepsByKeysClearEveryCarThenThePressAfterTheLastPanelOpensTheGame()
	{
		Play.NewInstall();
		PlaySteps(step => Host.Press(Keys[step]));
		Play.Press(KeyCode.JoystickButton0);
		Play.Scene("GamePlayScene");
		Assert.Equal(GameType.Ready, Global._gameType);
		Play.Restart();
		Play.Scene("GamePlayScene");
	}

	[Fact]
	public void TheSameStepsBySwipesAndTapsAndAWrongMoveKeepsAStepWaiting()
	{
		Play.NewInstall();
		PlaySteps(step =>
		{
			if (step == 0)
			{
				Host.Swipe(1);
				Host.Tap();
				Play.Press(KeyCode.RightArrow, 1);
				Assert.True(Global._isTutorialPanelOn);
				Assert.Equal(MyCarPos.Center, Play.Car._currentPos);
				Assert.Equal(0f, Play.Car.transform.position.y);
			}
			Touches[step]();
		});
		Host.Tap();
		Play.Scene("GamePlayScene");
	}
}
