// Stand-in for Unity's rendering, sound and collider components. Nothing is drawn or heard: they
// keep the state the game sets (materials as real property stores), a camera maps screen points to
// the world, and a texture encodes as a real, blank PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Mesh : Object { }
	public class Sprite : Object { }
	public class Font : Object { public Font(string name = "") { this.name = name; } }
	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(string name = "") { this.name = name; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { properties["_MainTex"] = value; } }
		public Vector2 mainTextureOffset { get { return Get<Vector2>("_MainTex_ST"); } set { properties["_MainTex_ST"] = value; } }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { return properties.ContainsKey(name) ? Get<Color>(name) : Color.white; }
		public void SetVector(string name, Vector4 value) { properties[name] = value; }
		public Vector4 GetVector(string name) { return Get<Vector4>(name); }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		T Get<T>(string name) { return properties.TryGetValue(name, out object v) ? (T)v : default(T); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// One material per renderer here, so the shared and the own material are the same.
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class MeshFilter : Component { public Mesh mesh; }

	public class Light : Behaviour { public Color color = Color.white; }

	public static class RenderSettings { public static Color ambientLight; }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 WorldCenter
		{
			get { Vector3 s = transform.lossyScale; return transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z); }
		}

		internal Vector3 WorldHalfSize
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2); }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>()) return g.GetComponent<Camera>();
				return null;
			}
		}

		// A perspective camera: z is the distance in front of it; a negative one lands behind and mirrors x and y.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360), w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
			return transform.position + transform.TransformDirection(local);
		}

		/// <summary>
		/// Draws nothing and fills no target texture, unlike Unity, where Render draws the camera's
		/// view into targetTexture or onto the screen.
		/// </summary>
		public void Render() { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Texture2D : Texture
	{
		byte[] pixels;

		/// <summary>
		/// The format and mipmap arguments are ignored and four bytes are kept per pixel; Unity
		/// honours both.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap = true)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		// Nothing is rendered here, so what is read is a blank, opaque black picture.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// The source rectangle and destination offsets are ignored, unlike Unity, which copies
			// that screen region into the texture at the given position.
			for (int i = 3; i < pixels.Length; i += 4) pixels[i] = 255;
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++)
				{
					z.WriteByte(0);
					z.Write(pixels, y * width * 4, width * 4);
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[data.Length + 12];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, data.Length + 8, ~crc);
			s.Write(b, 0, b.Length);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}
	}
}
