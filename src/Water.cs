/*
 * Builds river slices, and falls back to a woods slice at an index that has top scores. Static
 * state carries the previous river's speed and direction, so that rivers in a row alternate or
 * differ in speed. The traversability passed in is copied and then rewritten to mark which columns
 * are open. The floaters on the river are logs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Water : Liquid
{
    const float minSpeedDiff = 0.45f;
    const float minSpeed = 1f;
    const float maxSpeed = 2f;

    /// <summary>
    /// These static fields persist across calls; lastSpeed starts at 0 and lastDir at false.
    /// </summary>
    static float lastSpeed;

    const int maxSameDir = 2;

    static bool lastDir;
    public static int numSameDir;

    public static Slice Create( int index, bool direction, bool[] previousTraversability )
    {
        List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex( index );
        if ( scores.Count > 0 )
        {
            return Woods.CreateWoods( index, previousTraversability );
        }

        GameObject go = PrefabFactory.Instance.CreateSlice( (int) SliceType.Water );
        Water w = go.GetComponent<Water>();
        
        w.CopyTraversability( previousTraversability );

        w.index = index;
        w.speed = Random.Range( minSpeed, maxSpeed );
        w.direction = lastDir;


        int startIndex = w.traversability.Length - 1;
        int endIndex = 0;

        for ( int i = 0; i < w.traversability.Length; i++ )
        {
            if ( w.traversability[i] )
            {
                startIndex = Mathf.Min( startIndex, i );
                endIndex = Mathf.Max( endIndex, i );
            }
        }
        
        // A path wholly in the right half forces false, and one wholly in the left half forces
        // true. With 10 columns open on 6 to 8, startIndex 6 is at least 5, so the direction is
        // false. With no open column, startIndex stays at the last column, so false is chosen.
        if ( startIndex >= w.traversability.Length / 2 )
            w.direction = false;
        else if ( endIndex < w.traversability.Length / 2 )
            w.direction = true;
        else if ( numSameDir >= maxSameDir )
        {
            w.direction = !lastDir;
            numSameDir = 0;
        }
        else
        {
            w.direction = ( Random.Range( 0, 2 ) == 0 ) ? true : false;
        }
        

        // A river going the same way as the last one needs at least 0.45 of speed difference. For
        // last 1.7 and new 1.5, the difference is 0.2, and 2.15 is not under 2, so the speed
        // becomes 1.25. If neither adjustment fits, the random speed stays.
        if ( w.direction == lastDir )
        {
            float speedDiff = Mathf.Abs( w.speed - lastSpeed );
            if ( speedDiff < minSpeedDiff )
            {
                if ( lastSpeed + minSpeedDiff < maxSpeed )
                {
                    w.speed = lastSpeed + minSpeedDiff;
                }
                else if ( lastSpeed - minSpeedDiff >= minSpeed )
                {
                    w.speed = lastSpeed - minSpeedDiff;
                }
            }
        }

        w.transform.position += Vector3.forward * index;


        if ( w.direction )
        {
            // For true, the first open column from the left closes and every column after it
            // opens, so [F,T,F,F] becomes [F,F,T,T]. False mirrors this from the right. With no
            // open column, nothing changes.
            bool found = false;
            for ( int i = 0; i < w.traversability.Length; i++ )
            {
                if ( w.traversability[i] && ! found )
                {
                    found = true;
                    w.traversability[i] = false;
                }
                else if ( found )
                {
                    w.traversability[i] = true;
                }
            }
        }
        else
        {
            bool found = false;
            for ( int i = w.traversability.Length-1; i >= 0; i-- )
            {
                if ( w.traversability[i] && ! found )
                {
                    found = true;
                    w.traversability[i] = false;
                }
                else if ( found )
                {
                    w.traversability[i] = true;
                }
            }
        }

        lastSpeed = w.speed;
        // A change of direction, forced or not, starts the count again.
        if ( lastDir == w.direction )
            numSameDir++;
        else
            numSameDir = 0;

        lastDir = w.direction;

        return w;
    }

    protected override Floater MakeNewFloater( float speed, int length, Floater lastFloater )
    {
        return Log.Create( this, speed, length, lastFloater );
    }

}
