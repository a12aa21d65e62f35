/*
 * Runs the startup sequence: a native plugin starts in Awake, the session and car resources load
 * in Start, and the finished logo fade-in triggers Google Play Games setup and sign-in. The
 * sign-in callback, on success or failure, or a 15-second timeout in Update calls ServerLogin.
 * ServerLogin sets a flag so the server login starts once, then loads the tutorial or the gameplay
 * scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Intro : MonoBehaviour
{
	bool isLoginFinish = false;
	bool isLogoFinish = false;
	bool isLoading = false;
	
	float dtSum = 0;
	
	public UnityEngine.UI.Image _logoImage;

	void Awake()
	{		
  IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
  IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
	}
	
  IEnumerator Start()
  {
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
      PreLoadCars.Instance.SetMainResource();

      yield return new WaitForSeconds(0f);

      _logoImage.DOFade(1f, 0.5f).OnComplete(() => {
          Init();
      });
  }
	
	void Init()
	{
GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
.Build();

		
PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
							
		// Authenticate
		PlayGamesPlatform.Instance.Authenticate((bool success) => {
            if (success) {
                Debug.Log("Success");
				} else {
                Debug.Log("Failed");					
          }
      });
      		
  // Success and failure both reach ServerLogin; only success first stores the local user's id and
  // name in Global.
  Social.localUser.Authenticate((bool success) =>
      {
            if (success)
            {
                  Debug.Log("Authenticated, checking achievements");

                  if (!isLoginSuccess)
                  {
                        Global._userId = UnityEngine.Social.localUser.id;
                        Global._userName = UnityEngine.Social.localUser.userName;
                        ServerLogin();
                  }
            }
            else
            {
                  Debug.Log("Failed to authenticate");
                  if (!isLoginSuccess)
                  {
                  ServerLogin();
                  }
            }
		});	

	}
	
	void Update()
	{
		dtSum += Time.deltaTime;
		// Setting dtSum to 20 closes the 15 to 20 second window, so this fallback fires at most
		// once.
		if(dtSum >= 15 && dtSum < 20)
		{
			dtSum = 20;
			if (!isLoginSuccess)
			{
				ServerLogin();
			}
		}
	}
	
	bool isLoginSuccess = false;
  void ServerLogin ()
  {
    // Set before the request, so the sign-in callback and the timeout cannot both start a login.
    isLoginSuccess = true;
// Both the success and failure callbacks route the same way: first-time users go to Tutorial,
// others to GamePlayScene.
Global.LoginServer (() => {
        if (!UserStatic._isNotFirstTime) {
            Application.LoadLevel("Tutorial");
        } else {
            Application.LoadLevel("GamePlayScene");
        }
    }, () => {
        if (!UserStatic._isNotFirstTime) {
            Application.LoadLevel("Tutorial");
        } else {
            Application.LoadLevel("GamePlayScene");
        }
    });
  }
}
