// Stand-in for Unity's UnityEngine.Space: the frame a Transform move or rotation is given in.
namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }
}
