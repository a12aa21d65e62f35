/*
 * Scrolls a renderer's texture along its vertical axis while running, and picks the ground texture
 * from the background type the first time scrolling starts. MoveOffset initializes once and starts
 * scrolling, StopOffset pauses it, and Update moves the offset each frame only while running.
 */
using UnityEngine;

public class GroundScroll : MonoBehaviour
{
		private float offset;
	
		public Material _ground;
		public Texture[] _groundTextures;

		private bool _isInit = false;
		private bool _isRunning = false;
		
		/// <summary>
		/// The texture goes onto the _ground material itself, while Update scrolls the renderer's
		/// own material instance. Background types outside 0 to 14 leave the texture unchanged.
		/// </summary>
		private void Init ()
		{
				// The tutorial uses the first texture whatever the background type is.
				if (Application.loadedLevelName == "Tutorial") {
						_ground.mainTexture = _groundTextures [0];
						return;
				}
		
				if (Global._backgroundType == 0) {
						_ground.mainTexture = _groundTextures [0];
				} else if (Global._backgroundType == 1) {
						_ground.mainTexture = _groundTextures [1];
				} else if (Global._backgroundType == 2) {
						_ground.mainTexture = _groundTextures [2];
				} else if (Global._backgroundType == 3) {
						_ground.mainTexture = _groundTextures [3];
				} else if (Global._backgroundType == 4) {
						_ground.mainTexture = _groundTextures [4];
				} else if (Global._backgroundType == 5) {
						_ground.mainTexture = _groundTextures [5];
				} else if (Global._backgroundType == 6) {
						_ground.mainTexture = _groundTextures [6];
				} else if (Global._backgroundType == 7) {
						_ground.mainTexture = _groundTextures [7];
				} else if (Global._backgroundType == 8) {
						_ground.mainTexture = _groundTextures [8];
				} else if (Global._backgroundType == 9) {
						_ground.mainTexture = _groundTextures [9];
				} else if (Global._backgroundType == 10) {
						_ground.mainTexture = _groundTextures [10];
				} else if (Global._backgroundType == 11) {
						_ground.mainTexture = _groundTextures [11];
				} else if (Global._backgroundType == 12) {
						_ground.mainTexture = _groundTextures [12];
				} else if (Global._backgroundType == 13) {
						_ground.mainTexture = _groundTextures [13];
				} else if (Global._backgroundType == 14) {
						_ground.mainTexture = _groundTextures [14];
				}
		}
		
		/// <summary>
		/// Init runs only on the first call; later calls just resume scrolling from the current
		/// offset.
		/// </summary>
		public void MoveOffset ()
		{
				if (!_isInit) {
						_isInit = true;
						Init ();
				}
				
				_isRunning = true;
		}
		
		public void StopOffset ()
		{
				_isRunning = false;
		}

		void Update ()
		{		
				if (!_isRunning)
						return;
		
		// The offset falls by ScrollSpeed times _screenSpeed divided by five each second; with 10
		// and 1 it drops by 2 per second.
		offset -= Time.deltaTime * (Global.ScrollSpeed * Global._screenSpeed / 5f);
				GetComponent<Renderer>().material.mainTextureOffset = new Vector3 (0f, offset, 0f);
		
		}
		
}
