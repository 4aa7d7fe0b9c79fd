// Stand-in for Unity's UnityEngine.RectTransform: a Transform with a 2D layout rectangle.
// The rectangle's size is sizeDelta plus, for spread anchors, the matching part of the parent's size.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		[SerializeField] Vector2 rtAnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 rtAnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 rtPivot = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 rtAnchoredPosition;
		[SerializeField] Vector2 rtSizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return rtAnchorMin; } set { rtAnchorMin = value; } }
		public Vector2 anchorMax { get { return rtAnchorMax; } set { rtAnchorMax = value; } }
		public Vector2 pivot { get { return rtPivot; } set { rtPivot = value; } }
		public Vector2 anchoredPosition { get { return rtAnchoredPosition; } set { rtAnchoredPosition = value; } }
		public Vector2 sizeDelta { get { return rtSizeDelta; } set { rtSizeDelta = value; } }

		Vector2 ParentSize()
		{
			RectTransform p = parent as RectTransform;
			if (p == null) return new Vector2(0f, 0f);
			Rect r = p.rect;
			return new Vector2(r.width, r.height);
		}

		// In this transform's own space: the pivot is at the origin.
		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize();
				float w = ps.x * (rtAnchorMax.x - rtAnchorMin.x) + rtSizeDelta.x;
				float h = ps.y * (rtAnchorMax.y - rtAnchorMin.y) + rtSizeDelta.y;
				return new Rect(-rtPivot.x * w, -rtPivot.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 ps = ParentSize();
			if (axis == Axis.Horizontal) rtSizeDelta.x = size - ps.x * (rtAnchorMax.x - rtAnchorMin.x);
			else rtSizeDelta.y = size - ps.y * (rtAnchorMax.y - rtAnchorMin.y);
		}
	}
}
