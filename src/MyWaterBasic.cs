/*
 * Scrolls the water material by wrapping WaveSpeed times elapsed time and _WaveScale into 0 to 10
 * per component, the w component also scaled by ScrollSpeed.
 */
using UnityEngine;

public class MyWaterBasic : MonoBehaviour
{

	void Update()
	{
		Renderer render = GetComponent<Renderer>();		
		if( !render )
			return;

		Material mat = render.sharedMaterial;
		if( !mat )
			return; 
			
		Vector4 waveSpeed = mat.GetVector("WaveSpeed");
		float waveScale = mat.GetFloat("_WaveScale");
		
		float t = Time.time/20.0f;
		Vector4 offset4 = waveSpeed * (t * waveScale);
		Vector4 offsetClamped = new Vector4( Mathf.Repeat( offset4.x, 10.0f), Mathf.Repeat( offset4.y, 10.0f), Mathf.Repeat( offset4.z, 10.0f), Mathf.Repeat( offset4.w * Global.ScrollSpeed, 10.0f) );
		mat.SetVector( "_WaveOffset", offsetClamped );
	}
}
