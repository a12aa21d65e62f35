using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// The move each step asks for, by keys: the hint panel's number is the step.
	static readonly KeyCode[] Moves = {
		KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.RightArrow,
		KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.LeftArrow };

	static GameObject Panel(int step)
	{
		return (GameObject)typeof(TutorialUIObjects).GetField("_tutorialPanel" + step).GetValue(TutorialUIObjects.Instance);
	}

	static void WaitForStep(int step)
	{
		Play.Until(() => Global._isTutorialPanelOn);
		Assert.Equal(step, Global._tutorialCarCount);
		Assert.Equal(0, Global.ScrollSpeed);
		Assert.True(Panel(step).activeSelf);
	}

	[Fact]
	public void SevenGuidedStepsByKeysThenThePressAfterTheLastPanelOpensTheGame()
	{
		Play.NewInstall();
		Play.Scene("Tutorial");
		for (int step = 0; step < 7; step++)
		{
			WaitForStep(step);
			if (step == 6)
			{
				Host.Step();
				Assert.Equal(1f, TutorialBullet.Instance._cautions[1].color.a);
			}
			Play.Press(Moves[step]);
			Assert.False(Global._isTutorialPanelOn);
			Assert.Equal(10f, Global.ScrollSpeed);
			Assert.False(Panel(step).activeSelf);
		}
		Play.Until(() => Panel(7).activeSelf);
		Host.Run(1);
		Assert.Equal("Tutorial", Application.loadedLevelName);

		Play.Press(KeyCode.JoystickButton0);
		Play.Scene("GamePlayScene");
		Assert.Equal(GameType.Ready, Global._gameType);
		Play.Restart();
		Play.Scene("GamePlayScene");
	}

	[Fact]
	public void AWrongMoveKeepsTheStepWaitingAndACrashNeverEndsTheTutorial()
	{
		Play.NewInstall();
		Play.Scene("Tutorial");
		WaitForStep(0);
		Play.Press(KeyCode.RightArrow);
		Play.Press(KeyCode.UpArrow);
		Host.Swipe(1);
		Host.Run(1);
		Assert.True(Global._isTutorialPanelOn);
		Assert.Equal(MyCarPos.Center, Play.Car._currentPos);
		Assert.Equal(0f, Play.Car.transform.position.y);

		Play.Press(KeyCode.LeftArrow);
		WaitForStep(1);
		Play.Press(KeyCode.RightArrow);
		WaitForStep(2);
		// The jump lands before the full road has passed, so the car runs into it.
		MoveObject fullRoad = Global._visibleObjs.First(s => s._isFullRoad);
		Play.Press(KeyCode.UpArrow);
		bool hit = false;
		Play.Until(() =>
		{
			float dz = fullRoad.transform.position.z - Play.Car.transform.position.z;
			hit |= dz < 4 && dz > -4 && Play.Car.transform.position.y < 2;
			return dz < -6;
		});
		Assert.True(hit);
		Assert.Equal(GameType.Running, Global._gameType);
		Assert.True(Play.Car._renderer.enabled);
		WaitForStep(3);
	}
}
