/*
 * Builds the hand-placed slices of the tutorial level, with one static factory for each kind of
 * slice. Each factory takes a tutorial slice prefab from PrefabFactory, moves it index units along
 * z and colours it. It then puts fences and special obstacles on fixed columns, marks the open
 * columns in traversability, and fills the interior and sides. The walkways run on column 5
 * (center path), column 4 (second path) and column 7 (first path). Some slices also add a trigger
 * from the triggers array, parented to the slice, which shows or hides a control hint when the
 * player enters it.
 */
using UnityEngine;

public class Tutorial : Slice
{
    /// <summary>
    /// These are the column numbers of the three walkways; the factories fence the columns on
    /// either side of a path, such as 6 and 8 around the first path.
    /// </summary>
    const int firstPathX = 7;
    const int centerPathX = 5;
    const int secondPathX = 4;
    /// <summary>
    /// Both bounds are 10, and the int Random.Range excludes its upper bound, so Random.Range(10,
    /// 11) always asks makeInterior for 10 obstacles.
    /// </summary>
    const int minObstacles = 10;
    const int maxObstacles = 10;

    /// <summary>
    /// Indexed by casting a TutorialTriggerType, so the array needs an entry at every enum index
    /// the factories use.
    /// </summary>
    public Object[] triggers;

    #region Center Slices
    /// <summary>
    /// A blank slice that keeps the previous slice's open columns and then forces columns 3, 4 and
    /// 5 open before ComputeTraversability runs. It gets no interior obstacles.
    /// </summary>
    public static Slice CreateBlank( int index, bool[] previousTraversability )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();


        tutorial.index = index;
        // Slice n is shifted n units along z, and the triggers below use the same index as their
        // z.
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();
        tutorial.SetTraversability( previousTraversability );

        // These are set after SetTraversability, so the columns are open whatever the previous
        // slice had.
        tutorial.traversability[secondPathX] = true;
        tutorial.traversability[centerPathX] = true;

        // extra bridge for saftey
        tutorial.traversability[ secondPathX -1 ] = true;

        // Runs after the forced columns are set, so they are included in the result.
        tutorial.ComputeTraversability();

        // Every factory in this class passes the same four flags to makeExterior.
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }


    /// <summary>
    /// A straight stretch of the center path. For index 3, fences go on columns 4 and 6 and column
    /// 5 is open. Index -1 opens columns 4, 5 and 6 with no fences, and index 0 opens only column
    /// 5. Below -1 no column is marked, and the slice is left to makeInterior.
    /// </summary>
    public static Slice CreateCenterPath( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        if ( index >= -1 )
        {
            if ( index > 0 )
            {
                tutorial.createFenceObstacle( secondPathX, (int) ObstacleOrientation.BACK, 1 );
                tutorial.createFenceObstacle( centerPathX+1, (int)ObstacleOrientation.BACK, 1 );
            }
            else if ( index == -1 )
            {
                tutorial.traversability[secondPathX] = true;
                tutorial.traversability[centerPathX+1] = true;
            }

            tutorial.traversability[centerPathX] = true;
        }

        // The columns chosen above are already in traversability when makeInterior runs, and every
        // factory that calls makeInterior keeps this order.
        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// The end of the second path. Columns 0 to 2 get back fences, column 3 a right-facing fence,
    /// and column 5 onward get fences, so only column 4 is open. A Clear trigger sits on column 4,
    /// and entering it hides every hint. This factory calls no makeInterior.
    /// </summary>
    public static Slice CreateSecondPathExit( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        // i runs 0, 1, 2 and stops short of the right-facing fence on column 3.
        for ( int i = 0; i < secondPathX-1; i++ )
            tutorial.createFenceObstacle( i, (int) ObstacleOrientation.BACK, 0 );

        tutorial.createFenceObstacle( secondPathX-1, (int)ObstacleOrientation.RIGHT, 0 );
        tutorial.createFenceObstacle( centerPathX, (int)ObstacleOrientation.RANDOM, 0 );

        tutorial.traversability[secondPathX] = true;

        // Starts at column 5, which already has a randomly oriented fence, and runs to the last
        // column of walkability.
        for ( int i = centerPathX; i < tutorial.walkability.Length; i++ )
            tutorial.createFenceObstacle( i, (int)ObstacleOrientation.BACK, 0 );

        // The trigger is placed at the slice's z and the surface height, then parented so it moves
        // with the slice.
        GameObject trigger = Instantiate( tutorial.triggers[ (int)TutorialTriggerType.Clear ] ) as GameObject;
        trigger.transform.position = new Vector3( secondPathX, tutorial.SurfaceHeight(), index );
        trigger.transform.parent = tutorial.transform;

        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// A plain stretch of the second path: fences on columns 3 and 5 enclose the open column 4.
    /// </summary>
    public static Slice CreateSecondPath( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;

        tutorial.Color();

        tutorial.createFenceObstacle( secondPathX-1, (int)ObstacleOrientation.BACK, 1 );
        tutorial.createFenceObstacle( centerPathX, (int)ObstacleOrientation.BACK, 1 );

        tutorial.traversability[secondPathX] = true;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// The second path beside a blocked center. A random fence and back fences fill columns 6 and
    /// 7, a front fence sits on column 3 and a back fence on column 5, so column 4 stays open.
    /// </summary>
    public static Slice CreateSecondPathBlockage( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        tutorial.createFenceObstacle( centerPathX+1, (int)ObstacleOrientation.RANDOM, 0 );
    
        // Counts down from 7 and stops before 5, so it fences columns 7 and 6.
        for ( int i = centerPathX+2; i > centerPathX; i-- )
            tutorial.createFenceObstacle( i, (int) ObstacleOrientation.BACK, 0 );

        tutorial.createFenceObstacle( secondPathX-1, (int)ObstacleOrientation.FRONT,0 );
        tutorial.createFenceObstacle( centerPathX, (int)ObstacleOrientation.BACK, 1 );

        tutorial.traversability[secondPathX] = true;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// The second path with a zombie on column 7 between special obstacles on columns 6 and 8. The
    /// zombie's column and the path column 4 are both marked open.
    /// </summary>
    public static Slice CreateSecondPathZombie( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        tutorial.createSpecialObstacle( centerPathX+1, (int)ObstacleOrientation.LEFT, 0, false, false );

        // AddZombie can return null; the slice is then kept without an enemy.
        Enemy e = tutorial.AddZombie( centerPathX+2 );
        if ( e != null )
        e.MakeTutorialEnemy();

        tutorial.createSpecialObstacle( centerPathX+3, (int)ObstacleOrientation.LEFT, 0, false, false );
        tutorial.createFenceObstacle( secondPathX-1, (int)ObstacleOrientation.BACK, 1 );
        tutorial.createFenceObstacle( centerPathX,(int)ObstacleOrientation.BACK, 1 );

        tutorial.traversability[centerPathX+2] = true;
        tutorial.traversability[secondPathX] = true;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    #endregion


    #region First Kink

    /// <summary>
    /// The lead-in to the first kink. Fences cover columns 6 to 8 and column 4, and firstPathX-2,
    /// which equals the center column 5, is the column marked open.
    /// </summary>
    public static Slice CreateFirstKinkPre( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        // Covers columns 6 and 7; the side fences on 8 and 6 follow.
        for ( int i = firstPathX-1; i <= firstPathX; i++ )
            tutorial.createFenceObstacle( i, (int)ObstacleOrientation.BACK, 0 );

        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.LEFT,0 );
        tutorial.createFenceObstacle( firstPathX-1, (int)ObstacleOrientation.RIGHT,0 );
        tutorial.createFenceObstacle( secondPathX, (int)ObstacleOrientation.BACK, 1 );
      
        
        tutorial.traversability[firstPathX-2] = true;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// The first kink. Fences on columns 4 and 8 bound the open run of columns 5, 6 and 7, and a
    /// TurnLeft trigger sits on column 5.
    /// </summary>
    public static Slice CreateFirstKink( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;

        tutorial.Color();

        tutorial.createFenceObstacle( secondPathX, (int)ObstacleOrientation.BACK, 1 );
        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.BACK, 1 );

        // i runs 5, 6, 7, which joins the center column to the first path column.
        for ( int i = centerPathX; i <= firstPathX; i++ )
            tutorial.traversability[i] = true;


        GameObject trigger = Instantiate( tutorial.triggers[ (int)TutorialTriggerType.TurnLeft ] ) as GameObject;
        trigger.transform.position = new Vector3( centerPathX, tutorial.SurfaceHeight(), index );
        trigger.transform.parent = tutorial.transform;




        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// After the first kink, column 7 stays open beside the fence on 8. The loop fences column 5,
    /// column 6 gets a front and a right-facing fence, and columns 5 and 7 are marked open. A
    /// TurnRight trigger sits on column 7.
    /// </summary>
    public static Slice CreateFirstKinkPost( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();


        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.BACK, 1 );
        tutorial.traversability[ firstPathX ] = true;

        tutorial.createFenceObstacle( firstPathX-1, (int)ObstacleOrientation.FRONT, 0 );
        
        // With bounds 5 and firstPathX-1 = 6, only column 5 is fenced here.
        for ( int i = centerPathX; i < firstPathX-1; i++ )
            tutorial.createFenceObstacle( i, (int)ObstacleOrientation.BACK, 0 );

        tutorial.createFenceObstacle( firstPathX-1, (int)ObstacleOrientation.RIGHT, 0 );
        tutorial.traversability[centerPathX] = true;

        GameObject trigger = Instantiate( tutorial.triggers[ (int)TutorialTriggerType.TurnRight ] ) as GameObject;
        trigger.transform.position = new Vector3( firstPathX, tutorial.SurfaceHeight(), index );
        trigger.transform.parent = tutorial.transform;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );


        return tutorial;
    }
    #endregion

    #region Second Kink
    /// <summary>
    /// The lead-in to the second kink. Column 7 is open beside the fence on 8, back fences run over
    /// columns 4 to 6 and a front fence sits on 3, and column 4 is marked open. Column 2 gets a
    /// special obstacle, then plain obstacles go on columns 2, 1 and 0. A TurnRight trigger sits on
    /// column 7.
    /// </summary>
    public static Slice CreateSecondKinkPre( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.BACK, 1 );
        tutorial.traversability[ firstPathX ] = true;

        tutorial.createFenceObstacle( firstPathX-1,(int) ObstacleOrientation.RANDOM, 0 );

        for ( int i = centerPathX-1; i < firstPathX; i++ )
            tutorial.createFenceObstacle( i, (int)ObstacleOrientation.BACK, 0 );

        tutorial.createFenceObstacle( secondPathX-1, (int)ObstacleOrientation.FRONT, 0 );
        
        tutorial.traversability[ centerPathX-1 ] = true;

        tutorial.createSpecialObstacle( 2, (int)ObstacleOrientation.FRONT, 0, false,false );
        

        // Runs 2, 1, 0 and uses the general createObstacle with no goal.
        for ( int i = 2; i >= 0; i-- )
            tutorial.createObstacle( i, (int)ObstacleOrientation.BACK, 0, GoalType.NONE );


        GameObject trigger = Instantiate( tutorial.triggers[ (int)TutorialTriggerType.TurnRight ] ) as GameObject;
        trigger.transform.position = new Vector3( firstPathX, tutorial.SurfaceHeight(), index );
        trigger.transform.parent = tutorial.transform;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// The second kink. Columns 4 to 7 are open beside the fence on 8, with a ShootUp trigger on
    /// column 5 and a ShootLeft trigger on column 7. To the left are a special obstacle on 3, a
    /// zombie on 2 and an obstacle on 1, and column 2 is marked open.
    /// </summary>
    public static Slice CreateSecondKink( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.BACK, 1 );

        // i runs 4, 5, 6, 7.
        for ( int i = centerPathX-1; i <= firstPathX; i++ )
            tutorial.traversability[ i ] = true;


        GameObject trigger = Instantiate( tutorial.triggers[ (int)TutorialTriggerType.ShootUp ] ) as GameObject;
        trigger.transform.position = new Vector3( centerPathX, tutorial.SurfaceHeight(), index );
        trigger.transform.parent = tutorial.transform;


        // emeny before obstacle
        tutorial.createSpecialObstacle( 3,(int) ObstacleOrientation.FRONT, 0, false, false );
        
        Enemy e = tutorial.AddZombie( 2 );
        if ( e != null )
        e.MakeTutorialEnemy();
        
        // Marks the zombie's column open whether or not AddZombie returned an enemy.
        tutorial.traversability[2] = true;

        tutorial.createObstacle( 1, (int)ObstacleOrientation.BACK, 0, GoalType.NONE );


        // Entering either trigger hides every other hint, so the hint shown is the one for the
        // trigger entered last.
        GameObject trigger2 = Instantiate( tutorial.triggers[ (int)TutorialTriggerType.ShootLeft ] ) as GameObject;
        trigger2.transform.position = new Vector3( firstPathX, tutorial.SurfaceHeight(), index );
        trigger2.transform.parent = tutorial.transform;


        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        
        return tutorial;
    }

    /// <summary>
    /// After the second kink. Fences and a special obstacle cover columns 5 to 8, a back fence sits
    /// on 3 and column 4 is open. A left-facing special obstacle sits on column 2.
    /// </summary>
    public static Slice CreateSecondKinkPost( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.RANDOM, 0 );

        // Bounds 6 and 7 give a single back fence on column 6.
        for ( int i = centerPathX+1; i < firstPathX; i++ )
            tutorial.createFenceObstacle( i, (int)ObstacleOrientation.BACK, 0 );



        tutorial.createSpecialObstacle( firstPathX, (int)ObstacleOrientation.FRONT, 0, false,false );
        
        tutorial.createFenceObstacle( centerPathX, (int)ObstacleOrientation.FRONT, 0 );

        tutorial.createFenceObstacle( secondPathX-1, (int)ObstacleOrientation.BACK, 1 );

        tutorial.traversability[ secondPathX ] = true;

        tutorial.createSpecialObstacle( 2, (int)ObstacleOrientation.LEFT, 0, false, false );


        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }
    #endregion

    #region First Path
    /// <summary>
    /// A plain stretch of the first path: fences on 6 and 8 enclose the open column 7.
    /// </summary>
    public static Slice CreateFirstPath( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        tutorial.createFenceObstacle( firstPathX-1, (int)ObstacleOrientation.BACK, 1 );
        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.BACK, 1 );

        tutorial.traversability[ firstPathX ] = true;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }


    /// <summary>
    /// The same layout as CreateFirstPath, plus a TurnRight trigger on column 7.
    /// </summary>
    public static Slice CreateFirstPathPistol( int index )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();

        tutorial.createFenceObstacle( firstPathX-1, (int)ObstacleOrientation.BACK, 1 );
        tutorial.createFenceObstacle( firstPathX+1, (int)ObstacleOrientation.BACK, 1 );

        GameObject trigger = Instantiate( tutorial.triggers[ (int)TutorialTriggerType.TurnRight ] ) as GameObject;
        trigger.transform.position = new Vector3( firstPathX, tutorial.SurfaceHeight(), index );
        trigger.transform.parent = tutorial.transform;


        tutorial.traversability[ firstPathX ] = true;

        tutorial.makeInterior( Random.Range( minObstacles, maxObstacles + 1 ), false, false );
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    #endregion

    #region After Level
    /// <summary>
    /// An open stretch after the tutorial. It keeps the previous slice's open columns and adds only
    /// two interior obstacles before recomputing traversability.
    /// </summary>
    public static Slice CreateSparse( int index, bool[] previousTraversability )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();
        tutorial.SetTraversability( previousTraversability );
        tutorial.makeInterior( 2, false, false );
        tutorial.ComputeTraversability();
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    /// <summary>
    /// Like CreateSparse, but with no interior obstacles. It adds one zombie on a random column
    /// from 0 to walkability.Length-1, since the int Random.Range excludes its upper bound.
    /// </summary>
    public static Slice CreateSparseZombies( int index, bool[] previousTraversability )
    {
        GameObject go = PrefabFactory.Instance.CreateSlice( (int)SliceType.Tutorial );
        Tutorial tutorial = go.GetComponent<Tutorial>();
        tutorial.index = index;
        tutorial.transform.position += Vector3.forward * index;
        tutorial.Color();
        tutorial.SetTraversability( previousTraversability );
        tutorial.AddZombie( Random.Range( 0, tutorial.walkability.Length ) );
        tutorial.ComputeTraversability();
        tutorial.makeExterior( false, true, true, false );

        return tutorial;
    }

    #endregion

}
