/*
 * A marker that, when the player enters it, shows its own hint, hides all the others and destroys
 * itself, so it fires only once.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public TutorialTriggerType triggerType;

    void OnTriggerEnter( Collider other )
    {
        MainPlayer p = other.gameObject.GetComponent<MainPlayer>();
        if ( p == null )
            return;

        for ( TutorialTriggerType tt = TutorialTriggerType.Hop; tt < TutorialTriggerType.Count; tt++ )
        {
            // A Clear trigger shows nothing and so hides every hint.
            if ( tt == triggerType && triggerType != TutorialTriggerType.Clear )
            {
                TutorialController.ShowGUI( tt );
            }
            else
            {
                TutorialController.HideGUI( tt );
            }
        }

        Destroy( gameObject );
    }
}
