/*
 * Names three kinds of video zone, with None as the first value.
 */
using UnityEngine;

public enum ADCVideoZoneType
{
    None,
    Interstitial,
    V4VC
}
