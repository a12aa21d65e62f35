/*
 * Lazy singleton that finds an existing Indicator or creates a persistent one on a new GameObject,
 * and shows or hides its _canvas object on request.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
	public GameObject _canvas;		
		
  private static Indicator _instance;
  public static Indicator Instance {
      get {
          if(!_instance) {
              _instance = FindObjectOfType(typeof(Indicator)) as Indicator;
              if (!_instance) {                  
                  _instance = new GameObject("Indicator").AddComponent(typeof(Indicator)) as Indicator;
                  DontDestroyOnLoad(_instance);
              }
          }
          return _instance;
      }
  }
	
	public void ShowIndicator(bool isShow)
	{
		if(isShow)
		{
			_canvas.SetActive(true);
		}
		else
		{
			_canvas.SetActive(false);
		}
	}	
}
