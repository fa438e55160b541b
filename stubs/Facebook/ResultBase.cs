// Stand-in for the Facebook SDK: the answers of the social/leaderboard service. Not Facebook's code.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : ResultBase;

	public class ResultBase
	{
		public ResultBase(string rawResult)
		{
			RawResult = rawResult;
		}

		public string Error { get; protected set; }
		public string RawResult { get; private set; }
	}

	// a row of a leaderboard
	public class ScoreEntry
	{
		public string fbid;
		public string name;
		public int score;
		public int marker;
	}

	public class ScoresResult : ResultBase
	{
		public ScoresResult(string rawResult, List<ScoreEntry> scores) : base(rawResult)
		{
			Scores = scores;
		}

		public List<ScoreEntry> Scores { get; private set; }
	}

	public class PictureResult : ResultBase
	{
		public PictureResult(string rawResult, Texture2D texture) : base(rawResult)
		{
			Texture = texture;
		}

		public Texture2D Texture { get; private set; }   // null when the service has no picture
	}
}
