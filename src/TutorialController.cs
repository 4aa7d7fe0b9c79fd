/*
 * Static entry point that shows and hides the tutorial hints, called by TutorialTrigger. Awake
 * stores the instance in a static field, and ShowGUI and HideGUI route a TutorialTriggerType to
 * its hint. The hop and turn hints are TutorialGUI objects shown for a set time, and the shoot
 * hints are UIFlashers. Any hint field left unset is skipped.
 */
using UnityEngine;
using InControl;

public class TutorialController : MonoBehaviour
{ 
    const float flasherPeriod = .5f;

    public TutorialGUI hopGUI;
    public TutorialGUI turnLeftGUI;
    public TutorialGUI turnRightGUI;

    public UIFlasher shootLeftFlasher;
    public UIFlasher shootUpFlasher;

    /// <summary>
    /// Set by Awake. If several controllers exist, the last one to wake wins, and until one wakes
    /// both methods return at once.
    /// </summary>
    static TutorialController controller;

    public static void ShowGUI( TutorialTriggerType tt, float showTime = 4f )
    {
        // Hints are shown only while the active InControl device reports it is not attached.
        // HideGUI has no such check, so a hint already showing can still be cleared.
        if ( controller == null || InputManager.ActiveDevice.IsAttached )
            return;

        // Clear and Count have no case, so they show nothing.
        switch ( tt )
        {
        case TutorialTriggerType.Hop:
            if ( controller.hopGUI != null ) 
                controller.hopGUI.Show( showTime );
            break;
        case TutorialTriggerType.TurnLeft:
            if ( controller.turnLeftGUI != null ) 
                controller.turnLeftGUI.Show( showTime );
            break;
        case TutorialTriggerType.TurnRight:
            if ( controller.turnRightGUI != null ) 
                controller.turnRightGUI.Show( showTime );
            break;
        case TutorialTriggerType.ShootLeft:
            if ( controller.shootLeftFlasher != null ) 
                controller.shootLeftFlasher.StartFlashing( flasherPeriod );
            break;
        case TutorialTriggerType.ShootUp:
            if ( controller.shootUpFlasher != null ) 
                controller.shootUpFlasher.StartFlashing( flasherPeriod );
            break;

        } 
    }

    public static void HideGUI( TutorialTriggerType tt  )
    {
        if ( controller == null  )
            return;

        switch ( tt )
        {
        case TutorialTriggerType.Hop:
            if ( controller.hopGUI != null ) 
                controller.hopGUI.Hide();
            break;
        case TutorialTriggerType.TurnLeft:
            if ( controller.turnLeftGUI != null ) 
                controller.turnLeftGUI.Hide();
            break;
        case TutorialTriggerType.TurnRight:
            if ( controller.turnRightGUI != null ) 
                controller.turnRightGUI.Hide();
            break;
        case TutorialTriggerType.ShootLeft:
            if ( controller.shootLeftFlasher != null ) 
                controller.shootLeftFlasher.StopFlashing();
            break;
        case TutorialTriggerType.ShootUp:
            if ( controller.shootUpFlasher != null ) 
                controller.shootUpFlasher.StopFlashing();
            break;
        } 
    }

    void Awake()
    {
        controller = this;
    }
}
