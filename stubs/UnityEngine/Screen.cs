// Stand-in for Unity's engine (UnityEngine): Screen, whose size the host sets. Not Unity's code.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = -2;
	}
}
