/*
 * Turns the load_scores top_list array into three parallel lists, so that index i of ranks, names
 * and scores describes the same row.
 */
using System.Collections.Generic;

/// <summary>
/// The load_scores answer's top_list, best first.
/// </summary>
public class TournamentScoreList {
	public List<int> ranks = new List<int>();
	public List<string> names = new List<string>();
	public List<int> scores = new List<int>();

	public void SetScoreList(JSONObject json) {
		// Clearing first makes each call replace the old rows, and an empty array leaves all three
		// lists empty.
		ranks.Clear();
		names.Clear();
		scores.Clear();
		for (int i = 0; i < json.Count; i++) {
			ranks.Add((int)json[i]["rank"].n);
			names.Add(json[i]["name"].str);
			scores.Add((int)json[i]["score"].n);
		}
	}
}
