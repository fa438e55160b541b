// Stand-in for Unity's engine (UnityEngine): Gizmos, recording the shapes asked for. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Gizmos
	{
		// Shapes asked for in the current frame, one line each (cleared at each frame start).
		public static readonly List<string> Drawn = new List<string>();

		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);

		internal static void BeginFrame()
		{
			Drawn.Clear();
			color = Color.white;
			matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
			Drawn.Add("Sphere " + GUI.Format(center) + " r " + radius.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + GUI.Format(color));
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
			Drawn.Add("Cube " + GUI.Format(center) + " size " + GUI.Format(size) + " " + GUI.Format(color));
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Drawn.Add("Line " + GUI.Format(from) + " " + GUI.Format(to) + " " + GUI.Format(color));
		}
	}
}
