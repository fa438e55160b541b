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

		public string Error { get; }   // the service never fails
		public string RawResult { get; }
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
		// the game reads no raw answer but SubmitScore's
		public ScoresResult(List<ScoreEntry> scores) : base(null)
		{
			Scores = scores;
		}

		public List<ScoreEntry> Scores { get; }
	}

	public class PictureResult : ResultBase
	{
		public PictureResult(Texture2D texture) : base(null)
		{
			Texture = texture;
		}

		public Texture2D Texture { get; }   // null when the service has no picture
	}
}
