using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The player's record. SaveUserData keeps it in PlayerPrefs "UserData" as JRHelper.EncryptParam of
/// a JSON text; LoadUserData reads it back the same way GameOver reads "BestScore".
/// </summary>
public class UserStatic {
	public static User userData;
	public static TournamentResult resultData;
	public static TournamentScoreList scoreList;

	public static bool _isNotFirstTime = false;
	public static bool _isRated = false;
	public static bool _isWatchedAd = false;
	public static bool _isAllCharacter = false;

	// Keyed by the car's product name; a puzzle has nine pieces.
	public static Dictionary<string, bool> _characterUpList = new Dictionary<string, bool>();
	public static Dictionary<string, bool[]> _characterPuzzle = new Dictionary<string, bool[]>();

	public static void SaveUserData() {
		JSONObject record = new JSONObject(JSONObject.Type.OBJECT);
		record.AddField("BestScore", Global._bestScore);
		record.AddField("Coin", Global._getCoin);
		record.AddField("NotFirstTime", _isNotFirstTime ? 1 : 0);
		record.AddField("Rated", _isRated ? 1 : 0);
		record.AddField("CurrentCar", Global._currentCarNum);
		for (int i = 0; i < MainResource._carProductNames.Count; i++) {
			string name = MainResource._carProductNames[i];
			record.AddField("Up_" + name, _characterUpList[name] ? 1 : 0);
			string pieces = string.Empty;
			for (int j = 0; j < 9; j++) {
				pieces += _characterPuzzle[name][j] ? "1" : "0";
			}
			record.AddField("Puzzle_" + name, pieces);
		}

		PlayerPrefs.SetString("UserData", JRHelper.Instance.EncryptParam(record.Print(false)));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Every car starts not upgraded with no puzzle piece; a saved record then fills in what it holds.
	/// </summary>
	public static void LoadUserData() {
		for (int i = 0; i < MainResource._carProductNames.Count; i++) {
			_characterUpList[MainResource._carProductNames[i]] = false;
			_characterPuzzle[MainResource._carProductNames[i]] = new bool[9];
		}

		string savedUserData = PlayerPrefs.GetString("UserData", string.Empty);
		if (savedUserData == string.Empty)
			return;

		JSONNode record = JSON.Parse(JRHelper.Instance.DecodeBase64(JRHelper.Instance.Decrypt(savedUserData)));
		Global._bestScore = record["BestScore"].AsInt;
		Global._getCoin = record["Coin"].AsInt;
		_isNotFirstTime = record["NotFirstTime"].AsInt == 1;
		_isRated = record["Rated"].AsInt == 1;
		Global._currentCarNum = record["CurrentCar"].AsInt;
		for (int i = 0; i < MainResource._carProductNames.Count; i++) {
			string name = MainResource._carProductNames[i];
			_characterUpList[name] = record["Up_" + name].AsInt == 1;
			string pieces = record["Puzzle_" + name].Value;
			for (int j = 0; j < pieces.Length && j < 9; j++) {
				_characterPuzzle[name][j] = pieces[j] == '1';
			}
		}
	}
}
