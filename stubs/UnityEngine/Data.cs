// Stand-in for the Unity engine: cameras, renderers, materials, textures, texts, particles, audio and WWW as data the scripts read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.camera : null;
			}
		}
		float aspect { get { return (float)Screen.width / Screen.height; } }

		// Camera space: x right, y up, z forward (depth from the camera).
		Vector3 ViewPoint(Vector3 screen, float z)
		{
			float x = screen.x / Screen.width * 2 - 1, y = screen.y / Screen.height * 2 - 1;
			if (orthographic) return new Vector3(x * orthographicSize * aspect, y * orthographicSize, z);
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
			return new Vector3(x * h * aspect, y * h, z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewPoint(position, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hy = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * v.z;
			return new Vector3((v.x / (hy * aspect) + 1) / 2 * Screen.width, (v.y / hy + 1) / 2 * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, direction);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal bool wasVisible;
		Material shared;
		bool own;

		// The first read makes this renderer's own copy, as in the engine.
		public Material material
		{
			get
			{
				if (!own) { shared = shared != null ? new Material(shared) : new Material(); own = true; }
				return shared;
			}
			set { shared = value; own = true; }
		}
		public bool isVisible { get { return wasVisible; } }
		internal override void Cloned()
		{
			if (shared != null) { shared = new Material(shared); own = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5, startWidth = 1, endWidth = 1;
		public bool autodestruct;
	}

	public class ParticleRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero, mainTextureScale = Vector2.one;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { name = "Default-Material"; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public Material(Shader shader) : this() { this.shader = shader; }

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color") color = value;
			else colors[propertyName] = value;
		}
		public Color GetColor(string propertyName)
		{
			Color c;
			return propertyName == "_Color" ? color : colors.TryGetValue(propertyName, out c) ? c : Color.black;
		}
		internal override Object CloneData() { return new Material(this); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data) { return false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public TextAlignment alignment;
		public TextAnchor anchor;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public TextAlignment alignment;
		public TextAnchor anchor;
		public Material material = new Material();
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.gray;
	}

	// Emits nothing visible: it keeps the emit flag, its velocities and how many particles were asked for.
	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minEmission = 50, maxEmission = 50;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public int emitted;

		public void Emit() { emitted += (int)Random.Range(minEmission, maxEmission); }
		public void Emit(int count) { emitted += count; }
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays nothing: it records what it was asked to play.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		public List<string> played = new List<string>();

		public void Play() { isPlaying = true; played.Add(ClipName(clip)); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(ClipName(clip)); }
		static string ClipName(AudioClip c) { return c != null ? c.name : "(none)"; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	// No servers here: every download is done at once with an error.
	public class WWW
	{
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
		public Texture2D texture { get { return null; } }
		public float progress { get { return 1; } }

		public WWW(string url) { this.url = url; }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
