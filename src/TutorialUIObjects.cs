using UnityEngine;

/// <summary>
/// The tutorial's hint panels; the panel number is the TutorialCarType of its step, 7 is the last.
/// </summary>
public class TutorialUIObjects : MonoBehaviour
{
	public GameObject _tutorialPanel0;
	public GameObject _tutorialPanel1;
	public GameObject _tutorialPanel2;
	public GameObject _tutorialPanel3;
	public GameObject _tutorialPanel4;
	public GameObject _tutorialPanel5;
	public GameObject _tutorialPanel6;
	public GameObject _tutorialPanel7;

	private static TutorialUIObjects _instance;
	public static TutorialUIObjects Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof(TutorialUIObjects)) as TutorialUIObjects;
				if (!_instance) {
					_instance = new GameObject("TutorialUIObjects").AddComponent(typeof(TutorialUIObjects)) as TutorialUIObjects;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}
}
