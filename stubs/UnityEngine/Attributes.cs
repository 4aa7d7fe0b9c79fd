// Stand-in for Unity's inspector attributes: SerializeField (a private field Instantiate copies)
// and HideInInspector (a public field still copied, only hidden in the editor).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
