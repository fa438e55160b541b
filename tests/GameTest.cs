using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: its own PERSISTENT_DATA_PATH, a fresh world, then the scene loaded as the start loads it.
public abstract class GameTest : IDisposable
{
	static bool _registered;
	protected readonly string DataPath;

	protected GameTest()
	{
		DataPath = Path.Combine(Path.GetTempPath(), "paperplane-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		if (!_registered)
		{
			Scenes.Register();
			_registered = true;
		}
		Engine.Reset();
	}

	// Runs the host's commands, one a line, and returns all they printed.
	protected string Run(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string command in commands)
			output.AppendLine(Host.Run(command));
		return output.ToString();
	}

	protected string Load(string scene)
	{
		return Run("load " + scene, "frames 2");
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
