using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets a TV remote work the result screens: Left and Right move the selection among the active
/// buttons, OK clicks the selected one. Touch devices press the buttons themselves.
/// </summary>
public class UITabNavigator : MonoBehaviour
{
	public Button[] _buttons;

	private Button _selected;
	private int _selectedFrame;

	private static UITabNavigator _instance;
	public static UITabNavigator Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof(UITabNavigator)) as UITabNavigator;
				if (!_instance) {
					_instance = new GameObject("UITabNavigator").AddComponent(typeof(UITabNavigator)) as UITabNavigator;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}

	public Button Selected { get { return _selected; } }

	public void SetSelectPosion(Button button)
	{
		_selected = button;
		// The release of the press that brought this button up must not click it.
		_selectedFrame = Time.frameCount;
	}

	void Update()
	{
		if (AutoScreenChecker.Instance.IsTv() == false) return;
		if (Global._gameType == GameType.Running) return;

		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			Move(-1);
		} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
			Move(1);
		} else if (Input.GetKeyUp(KeyCode.JoystickButton0)) {
			if (_selected && _selected.gameObject.activeInHierarchy && _selectedFrame != Time.frameCount) {
				_selected.onClick.Invoke();
			}
		}
	}

	// Steps to the next active button that way; from no selection it starts at the first or last end.
	private void Move(int step)
	{
		int index = System.Array.IndexOf(_buttons, _selected);
		if (index < 0 || !_selected.gameObject.activeInHierarchy) {
			index = step > 0 ? -1 : _buttons.Length;
		}
		for (int i = index + step; i >= 0 && i < _buttons.Length; i += step) {
			if (_buttons[i].gameObject.activeInHierarchy) {
				SetSelectPosion(_buttons[i]);
				return;
			}
		}
	}
}
