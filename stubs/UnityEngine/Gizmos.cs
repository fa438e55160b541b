// Stand-in for Unity's engine (UnityEngine): Gizmos; as in a player build, no OnDrawGizmos runs and nothing is drawn. Not Unity's code.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix;

		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
