// A stand-in for the Unity engine (see README.md): renderers, sound, effects, GUI and the camera.
// Nothing is drawn or heard; each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Mesh : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
		internal override void Copied() { if (own != null) own = Engine.Clone(own); }
	}

	public class LineRenderer : Renderer
	{
		Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
		public float startWidth, endWidth;
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { Vector3 p; positions.TryGetValue(index, out p); return p; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		internal override void Copied() { base.Copied(); positions = new Dictionary<int, Vector3>(positions); }
	}

	public class TrailRenderer : Renderer { public float time; }

	public class MeshFilter : Component { public Mesh mesh; }

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(float length) { this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		/// <summary>
		/// pitch is only stored here. In Unity it changes playback speed and so how long a clip
		/// plays, but here it has no effect on isPlaying.
		/// </summary>
		public float pitch = 1;
		float startedAt = -1;

		// Plays for the clip's length in real time, or on and on while looping.
		public bool isPlaying { get { return enabled && startedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); } }
		public void Play() { if (enabled && clip != null) startedAt = Time.realtimeSinceStartup; }
		public void Stop() { startedAt = -1; }

		// As in Unity, enabling a Play On Awake source plays its clip, and disabling one stops it.
		public bool playOnAwake = true;
		internal override void Enabled() { if (!enabled) Stop(); else if (playOnAwake) Play(); }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Empty here; in Unity, Clear removes the particles the system has emitted.
		/// </summary>
		public void Clear() { }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public bool GetBool(string name) { bool b; bools.TryGetValue(name, out b); return b; }
		public int GetInteger(string name) { int i; ints.TryGetValue(name, out i); return i; }
		internal override void Copied() { bools = new Dictionary<string, bool>(bools); ints = new Dictionary<string, int>(ints); }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : Behaviour { public string text = ""; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Returns the first MainCamera-tagged camera even when it is disabled, unlike Unity, which
		/// takes only an enabled one.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera")) if (g.camera != null) return g.camera;
				return null;
			}
		}

		// From the camera through the screen point, along the camera's view.
		public Ray ScreenPointToRay(Vector3 screenPoint)
		{
			float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 local = new Vector3((screenPoint.x / Screen.width * 2 - 1) * tan * aspect, (screenPoint.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
