using UnityEngine;

/// <summary>
/// Scrolls the texture of a roadside fence or bar at the road's pace, as GroundScroll does for the
/// ground, once MoveOffset is called.
/// </summary>
public class RoadGroundScroll : MonoBehaviour
{
	private float offset;
	private bool _isRunning = false;

	public void MoveOffset ()
	{
		_isRunning = true;
	}

	void Update ()
	{
		if (!_isRunning)
			return;

		offset -= Time.deltaTime * (Global.ScrollSpeed * Global._screenSpeed / 5f);
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2 (0f, offset);
	}
}
