/*
 * Ends the plugin session when the app is paused and starts one when it resumes.
 */
using UnityEngine;

public class PauseChecker : MonoBehaviour {
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Debug.Log("go to Background");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
		}
		else
		{
			Debug.Log("go to Foreground");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
		}
	}
}
