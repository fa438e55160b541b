// Stand-in for Unity's engine (UnityEngine): Application (scene loading, paths, platform) and SceneManager. Not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports true inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Fixed to Android here, whatever the machine, unlike Unity, which reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		// PERSISTENT_DATA_PATH, else "PersistentData" in the current folder; made when missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.CurrentDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(Environment.CurrentDirectory, "StreamingAssets"); } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(name); }

	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
	}
}
