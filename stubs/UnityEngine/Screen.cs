// Stand-in for Unity's UnityEngine.Screen: the display the game draws to.
// There is no display here; defaults describe a 1920 pixel wide desktop screen at 96 dpi. Host: settable.
namespace UnityEngine
{
	public static class Screen
	{
		static int w = 1920;
		static float d = 96f;

		public static int width { get { return w; } set { w = value; } }
		public static float dpi { get { return d; } set { d = value; } }
	}
}
