/*
 * A hint that shows for a set time and can sway sideways while the game is not paused.
 */
using UnityEngine;

public class TutorialGUI : MonoBehaviour
{
    public bool sideToSide;
    public float sideToSideDist = 1f;
    public float sideToSideSpeed = 1f;

    float hideTimer;
    Vector3 basePos;
    float sideToSideParam;

    void Start()
    {
        basePos = transform.position;
        Hide();
    }

    public void Show( float showTime )
    {
        gameObject.SetActive( true );
        hideTimer = showTime;
    }

    public void Hide()
    {
        gameObject.SetActive( false );
        hideTimer = 0;
    }

    void Update()
    {
        if ( GameData.gameState == GameState.PAUSED )
            return;

        if ( sideToSide )
        {
            sideToSideParam = ( sideToSideParam + Time.deltaTime * sideToSideSpeed ) % ( 2 * Mathf.PI );
            // Subtracting 0.5 from the sine shifts x between -1.5 and +0.5 times sideToSideDist
            // from the start position; for a distance of 1 that is -1.5 to 0.5.
            transform.position = basePos + Vector3.right * ( Mathf.Sin( sideToSideParam ) - .5f ) * sideToSideDist;
        }

        // A Show time of zero or less never counts down, so the hint stays up until Hide is
        // called.
        if ( hideTimer > 0 )
        {
            hideTimer -= Time.deltaTime;
            if ( hideTimer <= 0 )
                Hide();
        }

    }
}
