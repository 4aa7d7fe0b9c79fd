/*
 * Builds forest slices and, at most once every 20 indices, camp slices. Both factories follow one
 * sequence. They take the previous open columns and add 2 to 7 interior obstacles; index 0 gets
 * none and is made fully open. They then add the sides and place score zombies if top scores exist
 * at that index, or a random population otherwise. Last, they recompute traversability.
 */
using System.Collections.Generic;
using UnityEngine;

public class Woods : Slice
{
    const int minCampSpacing = 20;
    const int minObstacles = 2;
    const int maxObstacles = 7;
    /// <summary>
    /// The index of the last camp built, shared by all calls and starting at 0.
    /// </summary>
    static int lastCampIndex;

    public static Slice CreateWoods( int index, bool[] previousTraversability )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Woods );
        Woods woods = go.GetComponent<Woods>();

        woods.index = index;
        woods.transform.position += Vector3.forward * index;
        woods.Color();
        woods.SetTraversability( previousTraversability );

        if ( index != 0 )
        {
            woods.makeInterior( UnityEngine.Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        }
        else
        {
            woods.SetFullyTraversable();
        }

        woods.makeExterior( false, true, true, false );


        List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex( index );
        if ( scores.Count > 0 )
            woods.AddScoreZombies( scores );
        else
            woods.Populate( 0, 1, false, -1 );

        woods.ComputeTraversability();


        return woods;
    }

    public static Slice CreateCamp( int index, bool[] previousTraversability )
    {
        // With the last camp at 30, index 45 gives plain woods and index 50 gives a camp, which
        // becomes the new reference. While lastCampIndex is still 0, indices -19 to 19 give plain
        // woods.
        if ( Mathf.Abs( index - lastCampIndex ) < minCampSpacing )
        {
            return CreateWoods( index, previousTraversability );
        }


        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.WoodsCamp );
        Woods woods = go.GetComponent<Woods>();

        woods.index = index;
        woods.transform.position += Vector3.forward * index;
        woods.Color();
        woods.SetTraversability( previousTraversability );

        if ( index != 0 )
        {
            woods.makeInterior( UnityEngine.Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        }
        else
        {
            woods.SetFullyTraversable();
        }

        woods.makeExterior( false, true, true, false );



        List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex( index );
        if ( scores.Count > 0 )
            woods.AddScoreZombies( scores );
        else
            woods.Populate( 0, 1, false, -1 );

        lastCampIndex = index;
        woods.ComputeTraversability();

        return woods;
    }
}
