// Stand-in for the Facebook SDK: the social/leaderboard service, kept in files. Not Facebook's code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
	// What the service holds lives in Application.persistentDataPath:
	//   facebook_scores.txt   the player's score: the latest submitted (kept across runs)
	//   facebook_friends.txt  friends, one a line: fbid,name,score,marker (none unless the file is there)
	//   facebook_<fbid>.png   a person's picture, the player's is facebook_me.png (none unless the file is there)
	// Every call answers at once and prints one line.
	public static class FB
	{
		public static void SubmitScore(int score, FacebookDelegate<ResultBase> callback)
		{
			File.WriteAllText(FilePath("facebook_scores.txt"), score + "\n");
			Console.WriteLine("[Facebook stand-in] SubmitScore " + score);
			callback(new ResultBase("{\"success\":true}"));
		}

		// the player's score, when one was submitted
		public static void GetMyScores(FacebookDelegate<ScoresResult> callback)
		{
			List<ScoreEntry> scores = new List<ScoreEntry>();
			foreach (string line in ReadLines("facebook_scores.txt"))
				scores.Add(new ScoreEntry { fbid = "me", name = "You", score = int.Parse(line) });
			Console.WriteLine("[Facebook stand-in] GetMyScores: " + scores.Count + " scores");
			callback(new ScoresResult(scores));
		}

		public static void GetFriendsScores(FacebookDelegate<ScoresResult> callback)
		{
			List<ScoreEntry> friends = new List<ScoreEntry>();
			foreach (string line in ReadLines("facebook_friends.txt"))
			{
				string[] parts = line.Split(',');
				friends.Add(new ScoreEntry { fbid = parts[0], name = parts[1], score = int.Parse(parts[2]), marker = int.Parse(parts[3]) });
			}
			Console.WriteLine("[Facebook stand-in] GetFriendsScores: " + friends.Count + " friends");
			callback(new ScoresResult(friends));
		}

		public static void GetPicture(string fbid, FacebookDelegate<PictureResult> callback)
		{
			string path = FilePath("facebook_" + fbid + ".png");
			Texture2D texture = null;
			if (File.Exists(path))
			{
				texture = new Texture2D(1, 1);
				texture.name = fbid;
				texture.LoadImage(File.ReadAllBytes(path));
			}
			Console.WriteLine("[Facebook stand-in] GetPicture " + fbid + (texture == null ? ": none" : ""));
			callback(new PictureResult(texture));
		}

		static string FilePath(string name) { return Path.Combine(Application.persistentDataPath, name); }

		static string[] ReadLines(string name)
		{
			string path = FilePath(name);
			return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}
	}
}
