/*
 * A menu item that turns mostly horizontal input into scrolling of the ScrollRect on its own
 * object.
 */
using UnityEngine;
using InControl;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollableMenuSelectionItem : MenuSelectionItem
{
    ScrollRect scrollRect;
    public float scrollScale = 1f;

    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        if ( scrollRect == null )
        {
            // Without a ScrollRect, ConsumeInput would have nothing to scroll, so the whole object
            // is removed.
            Destroy( gameObject );
        }
    }

    public override bool ConsumeInput( Vector2 vec )
    {
        // Only clearly horizontal input counts: (1, 0.4) scrolls, while (1, 0.6) is left
        // unconsumed.
        if ( Mathf.Abs( vec.x ) >= 2f * Mathf.Abs( vec.y ) )
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.scrollDelta = new Vector2( -vec.x * scrollScale, 0f );
            scrollRect.OnScroll( data );

            return true;

        }

        return false;
    }
}
