// Stand-in for Unity's UnityEngine.Camera: the view settings the scripts change. Nothing renders.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] bool camOrthographic;
		[SerializeField] float camOrthographicSize = 5f;

		public bool orthographic { get { return camOrthographic; } set { camOrthographic = value; } }
		public float orthographicSize { get { return camOrthographicSize; } set { camOrthographicSize = value; } }
	}
}
