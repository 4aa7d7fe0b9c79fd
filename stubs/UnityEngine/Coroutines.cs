// Stand-in for Unity's coroutine types: YieldInstruction, WaitForSeconds and Coroutine.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>Yielded from a coroutine: resumes it once this many seconds of Time.time have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine; yielding it from another coroutine waits for its end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal double resumeAt;
		internal int frame;
		internal Coroutine waitFor;
	}
}
