// Stand-in for the Fabric Answers analytics SDK (Fabric.Answers): Answers; nothing is sent, each event prints a line. Not Fabric's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogLevelStart(string levelName, Dictionary<string, object> customAttributes)
		{
			Print("LogLevelStart " + levelName, customAttributes);
		}

		// The game gives no score and no success.
		public static void LogLevelEnd(string levelName, double? score, bool? success, Dictionary<string, object> customAttributes)
		{
			// Unlike Answers, score and success are dropped here, not even printed.
			Print("LogLevelEnd " + levelName, customAttributes);
		}

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes)
		{
			Print("LogCustom " + eventName, customAttributes);
		}

		static void Print(string line, Dictionary<string, object> attributes)
		{
			if (attributes != null)
			{
				List<string> pairs = new List<string>();
				foreach (KeyValuePair<string, object> pair in attributes)
					pairs.Add(pair.Key + "=" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
				line += " {" + string.Join(", ", pairs) + "}";
			}
			Console.WriteLine("[Answers stand-in] " + line);
		}
	}
}
