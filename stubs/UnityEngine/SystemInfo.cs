// Stand-in for Unity's UnityEngine.SystemInfo: memory sizes in megabytes.
// systemMemorySize defaults to this machine's memory; graphicsMemorySize to 0, as there is no graphics
// device. Host: both are settable (tests choose the device GameData sees).
namespace UnityEngine
{
	public static class SystemInfo
	{
		static int systemMemory = (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024L * 1024L));
		static int graphicsMemory = 0;

		public static int systemMemorySize
		{
			get { return systemMemory; }
			set { systemMemory = value; }
		}

		public static int graphicsMemorySize
		{
			get { return graphicsMemory; }
			set { graphicsMemory = value; }
		}
	}
}
