// Stand-in for Unity's UnityEngine.Time: the clock Host.Step advances.
namespace UnityEngine
{
	public static class Time
	{
		// Kept in double so that many small steps add up without drift.
		internal static double now;

		/// <summary>Seconds since Host.Reset, advanced by each Host.Step.</summary>
		public static float time { get { return (float)now; } }

		/// <summary>Length of the current frame (the dt given to Host.Step).</summary>
		public static float deltaTime { get; internal set; }

		/// <summary>Frames run since Host.Reset.</summary>
		public static int frameCount { get; internal set; }
	}
}
