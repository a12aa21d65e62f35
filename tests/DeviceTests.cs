/*
 * Tests the saved record, JRHelper's device helpers and the pause analytics by driving the game
 * through Play and Host. The game's state lives in static fields such as Global and UserStatic, so
 * each test that plays calls Play.ToReadyScreen first, which makes a new data folder and resets
 * those fields. The tests that need the network start a server with Play.StartServer, which also
 * points Define.ServerUrl at it, and stop it in a finally block. The decrypt, rank and text tests
 * call JRHelper.Instance directly and need no running game.
 */
using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeviceTests
{
	[Fact]
	public void TheRecordIsKeptEncryptedAcrossARestartOfTheGame()
	{
		Play.ToReadyScreen();
		Play.Press(KeyCode.JoystickButton0);
		// DriveUntil runs Play.Drive on every frame, so the car steers onto cubes and away from
		// traffic until at least one coin is counted.
		Play.DriveUntil(() => Global._getCoin > 0);
		// Play.Until no longer steers, so the car keeps its lane until traffic ends the run.
		Play.Until(() => Global._gameType == GameType.GameOver);
		int best = Global._bestScore, coins = Global._getCoin;
		// Sets values that differ from a new record, car_05 owned and its puzzle piece at index 8,
		// so that the checks after the restart can tell a loaded record from defaults; car_06
		// stays false as a control.
		UserStatic._characterUpList["car_05"] = true;
		UserStatic._characterPuzzle["car_05"][8] = true;
		UserStatic.SaveUserData();
		string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"));
		// The record is stored under UserData only as uppercase hex digits, so no JSON such as the
		// best score can be read from the file.
		Assert.Matches("\"UserData\":\"[0-9A-F]+\"", file);

		// Restart resets the static fields but does not call NewInstall, so GAME_DATA_DIR still
		// names the same folder; a best score of 0 here proves that the values checked below come
		// from the file.
		Play.Restart();
		Assert.Equal(0, Global._bestScore);
		Play.Scene("GamePlayScene");
		Host.Step();
		Assert.Equal(best, Global._bestScore);
		Assert.Equal(coins, Global._getCoin);
		Assert.Equal(best.ToString(), UIObjects.Instance._topScoreText.text);
		Assert.True(UserStatic._isNotFirstTime);
		Assert.True(UserStatic._characterUpList["car_05"]);
		Assert.False(UserStatic._characterUpList["car_06"]);
		Assert.Equal(new[] { false, false, false, false, false, false, false, false, true }, UserStatic._characterPuzzle["car_05"]);
	}

	[Fact]
	public void JRHelperPurchasesUnpaidSharesAPictureAndCallsTheDevice()
	{
		Server.GameServer server = Play.StartServer();
		try
		{
			Play.ToReadyScreen(online: true);
			JRHelper helper = JRHelper.Instance;
			int status = -1;
			string receipt = null;
			helper.Purchase("coin_pack", JRHelper.PURCHASE_TYPE_CONSUMABLE, (s, r) => { status = s; receipt = r; });
			// A purchase reports status 0 with an empty receipt, and the callback has run by the
			// time Purchase returns.
			Assert.Equal(0, status);
			Assert.Equal(string.Empty, receipt);
			status = -1;
			helper.RestorePurchase((s, r) => status = s);
			Assert.Equal(0, status);

			helper.ShareNative("my score", helper.Capture(Camera.main, 64, 32));
			byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "image.png"));
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
			// Bytes 16 to 23 are the IHDR width and height in big-endian order: the 8-byte
			// signature, the 4-byte length and the 4-byte type come first, so a width of 64 gives
			// 0,0,0,64 and a height of 32 gives 0,0,0,32.
			Assert.Equal(new byte[] { 0, 0, 0, 64, 0, 0, 0, 32 }, png[16..24]);

			bool granted = false;
			helper.CheckPicPermission(() => granted = true, () => { });
			Assert.True(granted);
			string answer = null;
			helper.GET(Define.ServerUrl + "/user/login", w => answer = w.text);
			// GET answers later on another thread; online, Until sleeps about a millisecond per
			// frame, so the reply arrives within the wait.
			Play.Until(() => answer != null);
			Assert.Contains("\"status\":1", answer);

			Text text = UIObjects.Instance._coinText;
			helper.StartCoroutine(helper.IncreaseNumber(text, 12345, "0"));
			Host.Run(0.2f);
			// After 0.2 s the count is partway, above 0 and below 12345; after 5 s more it has
			// reached the exact target.
			Assert.InRange(int.Parse(text.text), 1, 12344);
			Host.Run(5);
			Assert.Equal("12345", text.text);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ATamperedRecordFailsToDecrypt()
	{
		JRHelper helper = JRHelper.Instance;
		string sealedText = helper.EncryptParam("{\"BestScore\":10}");
		Assert.Equal("{\"BestScore\":10}", helper.DecodeBase64(helper.Decrypt(sealedText)));
		// Changes only the last character, from '0' to '1' or otherwise to '0', so the text stays
		// hex and keeps its length but no longer decrypts, and Decrypt throws ArgumentException.
		string tampered = sealedText.Substring(0, sealedText.Length - 1) + (sealedText[^1] == '0' ? '1' : '0');
		Assert.Throws<ArgumentException>(() => helper.Decrypt(tampered));
	}

	[Fact]
	public void RankStringsAndNonAsciiTextRoundTrip()
	{
		JRHelper helper = JRHelper.Instance;
		// 11, 13 and 111 take "th" like 4, not "st" or "rd" from their last digit.
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "11th", "13th", "111th" },
			Array.ConvertAll(new[] { 1, 2, 3, 4, 11, 13, 111 }, helper.ToRankString));
		Assert.Equal("Zo\\u00eb \\ud55c", helper.EncodeNonAsciiCharacters("Zoë 한"));
		Assert.Equal("Zoë 한", helper.DecodeEncodedNonAsciiCharacters(helper.EncodeNonAsciiCharacters("Zoë 한")));
	}

	[Fact]
	public void GoingToTheBackgroundEndsTheSessionAndComingBackStartsOne()
	{
		Play.ToReadyScreen();
		string log = Play.Printed(() =>
		{
			Host.PauseAndResume();
			Host.Run(0.1f);
		});
		Assert.True(log.IndexOf("[analytics] session end") >= 0);
		// IndexOf finds the first match or gives -1, so this check also fails when no session
		// start is printed after the end.
		Assert.True(log.IndexOf("[analytics] session end") < log.IndexOf("[analytics] session start"));
	}
}
