// Stand-in for Unity's engine (UnityEngine): plain holders of render, light, camera, mesh, particle, audio and texture state. Not Unity's code.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		public override string Describe() { return enabled ? "shown" : "hidden"; }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object { }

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
		public override string Describe() { return enabled ? "on" : "off"; }
	}

	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;

		public override string Describe() { return enabled ? "on" : "off"; }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		int plays;

		public void Play() { playing = true; plays++; }
		public void Stop() { playing = false; }

		public override string Describe() { return (playing ? "playing" : "stopped") + ", played " + plays + "x"; }
	}

	public class AudioClip : Object { }

	// A clip, once played, plays on (the game's clips have no length and none is stopped); nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public override string Describe()
		{
			string what = isPlaying
				? "playing " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "")
				: "stopped" + (clip == null ? "" : " " + clip.name);
			return what + " volume " + GUI.Format(volume);
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	// Nothing reads pixels back, so none are kept; a PNG's header gives the texture its size.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public void SetPixel(int x, int y, Color color) { }

		public void Apply() { }

		byte[] image = new byte[0];

		public bool LoadImage(byte[] data)
		{
			image = data;
			if (data.Length >= 24 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		public byte[] EncodeToPNG() { return image; }
	}
}
