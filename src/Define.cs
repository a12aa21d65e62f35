/// <summary>
/// Server address and platform keys.
/// </summary>
public class Define {
	public static string ServerUrl = "http://localhost:8080";
	public static string GooglePubkey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public static string AdMobGoogle = "YOUR_ADMOB_INTERSTITIAL_ID";
}
