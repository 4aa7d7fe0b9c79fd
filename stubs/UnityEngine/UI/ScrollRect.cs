// Stand-in for Unity's UnityEngine.UI.ScrollRect: scrolls its content rectangle inside its own.
// The content is a child RectTransform; an axis scrolls only while the content is larger than the
// view on it, and scrolling stops at the content's edges (where Unity's elastic movement settles).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public float scrollSensitivity = 1f;

		// Wheel up (positive y) shows what lies above; with one axis only, the larger delta drives it.
		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive() || content == null) return;
			Vector2 delta = data.scrollDelta;
			delta.y = -delta.y;
			if (vertical && !horizontal)
			{
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x;
				delta.x = 0f;
			}
			if (horizontal && !vertical)
			{
				if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y;
				delta.y = 0f;
			}
			Vector2 move = delta * scrollSensitivity;
			Vector2 min = ContentMin(), size = ContentSize(), view = ViewSize(), viewMin = ViewMin();
			Vector2 pos = content.anchoredPosition;
			pos.x += ClampMove(move.x, min.x, size.x, viewMin.x, view.x);
			pos.y += ClampMove(move.y, min.y, size.y, viewMin.y, view.y);
			content.anchoredPosition = pos;
		}

		// How far the content may move along one axis without showing past its edges.
		static float ClampMove(float move, float cMin, float cSize, float vMin, float vSize)
		{
			if (cSize <= vSize) return 0f;
			float lowest = (vMin + vSize) - (cMin + cSize);  // most negative move: content's max meets view's max
			float highest = vMin - cMin;                     // most positive move: content's min meets view's min
			return Mathf.Clamp(move, Mathf.Min(lowest, 0f), Mathf.Max(highest, 0f));
		}

		Rect ViewRect()
		{
			RectTransform rt = GetComponent<RectTransform>();
			return rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
		}

		Vector2 ViewMin() { Rect r = ViewRect(); return new Vector2(r.x, r.y); }
		Vector2 ViewSize() { Rect r = ViewRect(); return new Vector2(r.width, r.height); }
		Vector2 ContentSize() { Rect r = content.rect; return new Vector2(r.width, r.height); }

		// The content's lower-left corner in the view's space.
		Vector2 ContentMin()
		{
			Rect v = ViewRect(), c = content.rect;
			Vector2 aMin = content.anchorMin, aMax = content.anchorMax, pv = content.pivot, ap = content.anchoredPosition;
			float ax = v.x + v.width * (aMin.x + (aMax.x - aMin.x) * pv.x);
			float ay = v.y + v.height * (aMin.y + (aMax.y - aMin.y) * pv.y);
			return new Vector2(ax + ap.x + c.x, ay + ap.y + c.y);
		}
	}
}
