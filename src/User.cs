/// <summary>
/// The player as the server knows them, from the login answer's user_packet.
/// </summary>
public class User {
	public int userId = 0;
	public string supportId = string.Empty;

	public void SetUserData(JSONObject json) {
		userId = (int)json["user_id"].n;
		supportId = json["support_id"].str;
	}
}
