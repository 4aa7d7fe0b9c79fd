// Stand-in for Unity's UnityEngine.Debug: log messages go to standard output (errors to standard error).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			System.Console.Out.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogError(object message)
		{
			System.Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}
}
