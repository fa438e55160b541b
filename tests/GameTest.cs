using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: its own PERSISTENT_DATA_PATH, a fresh world and a fresh start of the program, then the scene loaded as the start loads it.
public abstract class GameTest : IDisposable
{
	protected const string NormalLevel = "1.1_Normal_NewYork", ChaseLevel = "3.2_EndlessMode";
	// picks Beginner, taps and waits out the zoom-in: running from here, at 0 m
	protected static readonly string[] StartBeginnerRun = { "click Beginner", "tap", "wait 2.1" };

	/// <summary>
	/// Registration runs once per test process. This and the script statics reset below are shared
	/// by every test, which is why parallel runs are switched off above.
	/// </summary>
	static bool _registered;
	protected readonly string DataPath;

	protected GameTest()
	{
		// A folder of its own per test, so the prefs one test saves never reach the next.
		DataPath = Path.Combine(Path.GetTempPath(), "paperplane-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		// Set before the world is reset and any scene loaded, so everything the test saves lands
		// in this test's folder.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		if (!_registered)
		{
			Scenes.Register();
			_registered = true;
		}
		Engine.Reset();
		// the statics the scripts keep for the program's whole life at their first values
		// (ads not set up, no CB made, the kami gems taken re-read from the saved count, no tokens since the last marker)
		const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
		GameLogic.doOnce = true;
		typeof(CB).GetField("IsFirstTime", hidden).SetValue(null, true);
		typeof(ItemKamiGem).GetField("loadedFromDB", hidden).SetValue(null, false);
		PickupItem.coinsInLastCount = 0;
	}

	// Runs the host's commands, one a line, and returns everything printed meanwhile:
	// their answers, the game's log and the service stand-ins' lines.
	protected string Run(params string[] commands)
	{
		// Restored in finally, so a command that throws does not leave later tests' output
		// captured here.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			foreach (string command in commands)
				Host.Run(command); // it prints its answer itself
		}
		finally { Console.SetOut(console); }
		return printed.ToString();
	}

	protected string Load(string scene)
	{
		return Run("load " + scene, "frames 2");
	}

	// Saved as the game leaves them after a first game (the tutorial done), plus KEY, VALUE pairs.
	protected static void SavedAfterFirstGame(params object[] keysAndValues)
	{
		DB.SetDB();
		// A launch key of 0 is what marks the tutorial as done; the tutorial test sees the game
		// write the same 0.
		DB.setIntForKey(0, "KEY_FOR_LAUNCH_FIRST_TIME");
		// Keys sit at even indexes and values after them. An odd count throws on the last key, and
		// a value that is not a boxed int fails the cast.
		for (int i = 0; i < keysAndValues.Length; i += 2)
			DB.setIntForKey((int)keysAndValues[i + 1], (string)keysAndValues[i]);
	}

	// the debug landing: L is read in FixedUpdate, which some frames have none of, so a second press a frame later
	protected void Land()
	{
		// The collider goes off once the landing has happened; only then is the second press
		// skipped.
		if (!Run("key L", "show Player/PlaneController").Contains("BoxCollider enabled=false"))
			Run("frames 1", "key L");
	}

	// The world position `show` prints for the first object named AFTER (or the first one) in PRINTED.
	protected static Vector3 PositionIn(string printed, string after = "")
	{
		// A missing AFTER makes IndexOf return -1 and Substring throw. Invariant culture keeps "at
		// (1.5, -2, 300)" reading as (1.5, -2, 300) under a comma-decimal locale.
		Match m = Regex.Match(printed.Substring(printed.IndexOf(after + ":")), @"at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		Func<int, float> coordinate = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
		return new Vector3(coordinate(1), coordinate(2), coordinate(3));
	}

	// The world position "show PATH" prints.
	protected Vector3 PositionOf(string path)
	{
		return PositionIn(Run("show " + path));
	}

	public void Dispose()
	{
		Engine.Reset();
		// A file still held open only leaves the folder behind in the temp directory; it does not
		// fail the test.
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
