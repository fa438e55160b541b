// Stand-in for Unity's engine (UnityEngine): plain holders of render, light, camera, mesh, particle, audio and texture state. Not Unity's code.
using System.Globalization;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}

		// Unity gives the renderer its own copy; one material per renderer here, made on first use.
		public Material material
		{
			get { if (sharedMaterial == null) sharedMaterial = new Material(); return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public override string Describe()
		{
			Material m = sharedMaterial;
			return (enabled ? "shown" : "hidden") + (m == null ? "" : " material " + m.name + " " + Holder.Str(m.color));
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Mesh() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }

		public override string Describe() { return "mesh " + (sharedMesh == null ? "none" : sharedMesh.name); }
	}

	public class LODGroup : Component
	{
		public bool enabled = true;

		public override string Describe() { return enabled ? "enabled" : "disabled"; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;

		public override string Describe()
		{
			return (enabled ? "on" : "off") + " intensity " + Holder.Str(intensity) + " " + Holder.Str(color);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public float farClipPlane = 1000f;
		public float depth;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in (Camera[])Object.FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public override string Describe()
		{
			return (enabled ? "on" : "off") + " fov " + Holder.Str(fieldOfView) + " far " + Holder.Str(farClipPlane);
		}
	}

	public class ParticleSystem : Component
	{
		bool playing;
		int plays;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; plays++; }
		public void Stop() { playing = false; }

		public override string Describe() { return (playing ? "playing" : "stopped") + ", played " + plays + "x"; }
	}

	public class AudioClip : Object
	{
		public float length;

	}

	// A clip plays for its length in real time (a clip of length 0 until Stop); nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		bool playing;
		float startTime;

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && clip != null && clip.length > 0f && Now() >= startTime + clip.length)
					playing = false;
				return playing;
			}
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) { playing = true; startTime = Now() + delay; }
		public void Stop() { playing = false; }

		static float Now() { return Time.unscaledTime; }

		public override string Describe()
		{
			string what = isPlaying
				? "playing " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "")
				: "stopped" + (clip == null ? "" : " " + clip.name);
			return what + " volume " + Holder.Str(volume) + (mute ? " muted" : "");
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		internal byte[] imageBytes;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height && y * width + x < pixels.Length)
				pixels[y * width + x] = color;
		}

		public void Apply() { }

		// Keeps the bytes; a PNG's header gives the texture its size.
		public bool LoadImage(byte[] data)
		{
			imageBytes = data;
			if (data != null && data.Length >= 24 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				pixels = new Color[0];
			}
			return true;
		}
	}

	static class Holder
	{
		public static string Str(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
		public static string Str(Color c) { return GUI.Format(c); }
	}
}
