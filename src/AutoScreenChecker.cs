using UnityEngine;

/// <summary>
/// Tells a TV (played with a remote control) from a phone.
/// </summary>
public class AutoScreenChecker : MonoBehaviour
{
	private static AutoScreenChecker _instance;
	public static AutoScreenChecker Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof(AutoScreenChecker)) as AutoScreenChecker;
				if (!_instance) {
					_instance = new GameObject("AutoScreenChecker").AddComponent(typeof(AutoScreenChecker)) as AutoScreenChecker;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}

	// A device with no touch screen is played with a remote control.
	public bool IsTv()
	{
		return !Input.touchSupported;
	}
}
