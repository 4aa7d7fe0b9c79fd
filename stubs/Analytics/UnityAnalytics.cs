// Stand-in for the Unity Cloud Analytics SDK (UnityEngine.Cloud.Analytics). It sends nothing: it
// records that the SDK was started and with which project id.
//
// Host calls (start, tests):
//   public static bool IsStarted { get; }           true once StartSDK accepted an id
//   public static string StartedAppId { get; }      the id it started with, null before
//   public static void Reset()                      back to not started; call between tests.
namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static string StartedAppId { get; private set; }

		public static bool IsStarted
		{
			get { return StartedAppId != null; }
		}

		// A session starts once per process; an empty id starts nothing.
		public static void StartSDK( string appId )
		{
			if (string.IsNullOrEmpty( appId ))
			{
				Debug.Log( "UnityAnalytics: StartSDK refused: no project id" );
				return;
			}
			if (IsStarted)
			{
				Debug.Log( "UnityAnalytics: already started with " + StartedAppId + "; " + appId + " ignored" );
				return;
			}
			StartedAppId = appId;
			Debug.Log( "UnityAnalytics: started with " + appId + " (stand-in, nothing is sent)" );
		}

		public static void Reset()
		{
			StartedAppId = null;
		}
	}
}
