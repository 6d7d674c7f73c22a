// Stand-in for the Unity engine: cameras, renderers, materials, textures, texts, particles, audio and WWW as data the scripts read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// Every camera here is orthographic.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5, nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				// Any object tagged MainCamera is taken, whether or not its camera is enabled,
				// whereas Unity's Camera.main returns only an enabled camera with that tag.
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.camera : null;
			}
		}
		float aspect { get { return (float)Screen.width / Screen.height; } }

		// Camera space: x right, y up, z forward (depth from the camera).
		Vector3 ViewPoint(Vector3 screen, float z)
		{
			float x = screen.x / Screen.width * 2 - 1, y = screen.y / Screen.height * 2 - 1;
			return new Vector3(x * orthographicSize * aspect, y * orthographicSize, z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewPoint(position, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hy = orthographicSize;
			return new Vector3((v.x / (hy * aspect) + 1) / 2 * Screen.width, (v.y / hy + 1) / 2 * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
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
		public float time = 5;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero, mainTextureScale = Vector2.one;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { name = "Default-Material"; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			colors = new Dictionary<string, Color>(source.colors);
		}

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
		/// <summary>
		/// These are plain fields that stay 0 unless set, where a loaded Unity texture reports its
		/// image's size.
		/// </summary>
		public int width, height;
	}

	public class Texture2D : Texture { }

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
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	// Emits nothing visible: it keeps the emit flag and its velocities.
	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public Vector3 worldVelocity, rndVelocity;

		public void Emit(int count) { }
	}

	public class AudioClip : Object { }

	// Plays nothing: it keeps the settings the scripts give it.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute;

		public void Play() { }
		public void Stop() { }
		public void Pause() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	// No servers here: every download is done at once with an error.
	public class WWW
	{
		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
		public Texture2D texture { get { return null; } }

		public WWW(string url) { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
