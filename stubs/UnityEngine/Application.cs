// Stand-in for Unity's UnityEngine.Application: the player settings the scripts set.
namespace UnityEngine
{
	public static class Application
	{
		static int frameRate = -1;

		// -1 means the platform default; the host steps frames itself, so this is only kept.
		public static int targetFrameRate
		{
			get { return frameRate; }
			set { frameRate = value; }
		}
	}
}
