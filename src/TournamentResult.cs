using System.Collections.Generic;

/// <summary>
/// The set_score answer's score_packet: the running tournament's top three and the player's place.
/// </summary>
public class TournamentResult {
	public List<string> top3Names = new List<string>();
	public List<int> top3Scores = new List<int>();
	public int userRank = 0;
	public int userScore = 0;

	public void SetResultData(JSONObject json) {
		top3Names.Clear();
		top3Scores.Clear();
		for (int i = 0; i < json["top3_names"].Count; i++) {
			top3Names.Add(json["top3_names"][i].str);
			top3Scores.Add((int)json["top3_scores"][i].n);
		}
		userRank = (int)json["user_rank"].n;
		userScore = (int)json["user_score"].n;
	}
}
