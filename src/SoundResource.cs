/*
 * Gives scene code one shared set of the game's AudioSources through Instance, which takes the
 * SoundResource found in the loaded scene or else makes a bare one kept across scene loads; each
 * method plays, pauses or stops a single source.
 */
using UnityEngine;

/// <summary>
/// One AudioSource a sound, set by the scene.
/// </summary>
public class SoundResource : MonoBehaviour
{
	public AudioSource _carReady;
	public AudioSource _carGoing;
	public AudioSource _carBg;
	public AudioSource _carCrush;
	public AudioSource _carPass;
	public AudioSource _coin;

	private static SoundResource _instance;
	public static SoundResource Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof(SoundResource)) as SoundResource;
				if (!_instance) {
					_instance = new GameObject("SoundResource").AddComponent(typeof(SoundResource)) as SoundResource;
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Play on an AudioSource that is already playing restarts it from the beginning, so repeated
	/// calls replay the sound rather than layering it.
	/// </summary>
	public void OffCarReady() { _carReady.Stop(); }
	public void OnCarGoing() { _carGoing.Play(); }
	public void OffCarGoing() { _carGoing.Stop(); }
	public void OnCarBg() { _carBg.Play(); }
	public void PauseCarBg() { _carBg.Pause(); }
	public void OnCarCrush() { _carCrush.Play(); }
	public void OnCarPass() { _carPass.Play(); }
	public void OnCoin() { _coin.Play(); }
}
