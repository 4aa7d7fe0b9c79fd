/*
 * Builds prison slices whose fences outline rectangular rooms, laid out by lane (x) and slice
 * index (z). SetLength must run first: it creates the static room list and sets the count of
 * slices left, which every builder decrements. CreateFirst and CreateInterior add rooms starting
 * at their own index through addRooms. CreateInterior and CreateLast then read where each lane
 * falls on a room outline to choose fence pieces, so rooms started on one slice shape later
 * slices. The static fencingStart and horizontalSpacing also carry state between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class Prison : Slice
{
    /// <summary>
    /// Inclusive range of lane or slice indices: start 2 and end 4 gives width 3.
    /// </summary>
    public class Span
    {
        public int start;
        public int end;

        public bool Contains( int t )
        {
            return (t >= start && t <= end);
        }

        public bool Touches( int t )
        {
            // Also true one step beyond either end.
            return (t >= start - 1 && t <= end + 1);
        }

        public int Width()
        {
            return end - start + 1;
        }

        /// <summary>
        /// Shrinks this span in place to a random width and returns it, or returns null if it is
        /// too narrow. Integer Range excludes its upper bound, so width 5 with limits 3 and 6 gives
        /// 3 or 4. Each extra lane is trimmed from a random end.
        /// </summary>
        public Span RandomSubSpan( int minWidth, int maxWidth )
        {
            if (Width() < minWidth)
                return null;

            int w = Random.Range(minWidth, Mathf.Min(maxWidth, Width()));
            int excess = Width() - w;
            for(; excess > 0; excess--)
            {
                if (Random.Range(0, 2) == 0)
                    start++;
                else
                    end--;
            }
            return this;
        }
    }

    /// <summary>
    /// xSpan holds lanes and zSpan holds slice indices, both inclusive.
    /// </summary>
    public class Room
    {
        public Span xSpan;
        public Span zSpan;

        public bool Contains( int x, int z )
        {
            return xSpan.Contains(x) && zSpan.Contains(z);
        }

        public bool Touches( int x, int z )
        {
            return xSpan.Touches(x) && zSpan.Touches(z);
        }

        public enum Component
        {
            None,
            Entrance,
            Vertical_Left,
            Vertical_Right,
            Horizontal,
            Corner_NE,
            Corner_SE,
            Corner_SW,
            Corner_NW
        }

        /// <summary>
        /// Checks the four corners first, then the side walls, then the front and back walls.
        /// Anything else is None.
        /// </summary>
        public Component RoomComponent( int x, int z )
        {
            if (x == xSpan.start && z == zSpan.start)
                return Component.Corner_SW;
            if (x == xSpan.start && z == zSpan.end)
                return Component.Corner_NW;
            if (x == xSpan.end && z == zSpan.start)
                return Component.Corner_SE;
            if (x == xSpan.end && z == zSpan.end)
                return Component.Corner_NE;

            if ((x == xSpan.start || x == xSpan.end) && zSpan.Contains(z))
            {
                // A side wall's middle row is an entrance one time in four: zSpan 10 to 14 has
                // width 5, so z 12 qualifies. The roll happens on every call, so repeated calls
                // can disagree.
                if (z - zSpan.start == zSpan.Width() / 2 && Random.Range(0, 4) == 0)
                    return Component.Entrance;

                if (x == xSpan.start)
                    return Component.Vertical_Left;
                else
                    return Component.Vertical_Right;
            }

            if ((z == zSpan.start || z == zSpan.end) && xSpan.Contains(x))
            {
                // Front and back walls always get an entrance at the middle lane.
                if (x - xSpan.start == xSpan.Width() / 2)
                    return Component.Entrance;

                return Component.Horizontal;
            }

            return Component.None;
        }
    }
    private static int minRoomLength = 3;
    private static int minRoomWidth = 3;
    private static int maxRoomWidth = 6;

    /// <summary>
    /// Slices still to build. addRooms uses it to cap room length.
    /// </summary>
    private static int remainingLength;
    /// <summary>
    /// Index of the first slice. addRooms skips the two slices after it.
    /// </summary>
    private static int fencingStart;
    private static List<Room> rooms; // x & z spans in index space
    /// <summary>
    /// Interior slices built since the last inner fence. CreateLast resets it, and so does building
    /// an inner fence.
    /// </summary>
    private static int horizontalSpacing;

    public static void SetLength( int length )
    {
        remainingLength = length;
        rooms = new List<Room>();
    }

    private void addRooms( int ind, bool first )
    {
        // No rooms start on the two slices right after the first.
        if (ind == fencingStart + 1 || ind == fencingStart + 2)
            return;

        // With fewer than 5 slices left, no room of length 3 fits.
        if (remainingLength - 2 < minRoomLength)
            return;

        // Up to 5 long, but no more than remainingLength - 2: remainingLength 6 caps it at 4.
        int maxRoomLength = Mathf.Min(5, remainingLength - 2);

        bool[] ok = new bool[walkability.Length]; //ok to build here?

        // A lane is unusable on this row when any room, grown by one cell in each direction,
        // covers it.
        for (int i = 0; i < ok.Length; i++)
        {
            ok[i] = true;
            foreach (Room r in rooms)
            {
                if (r.Touches(i, ind))
                {
                    ok[i] = false;
                    break;
                }
            }
        }

        List<Span> spans = new List<Span>();
        Span spn = null;
        // Collects runs of usable lanes at least minRoomWidth wide. A run reaching the last lane
        // is closed inside the loop, since no wall follows it.
        for (int i = 0; i < ok.Length; i++) //build spans
        {
            if (ok[i])
            {
                if (spn == null) //new
                {
                    spn = new Span();
                    spn.start = i;
                    spn.end = i;
                }
                else //building
                {
                    spn.end++;
                    if (i == ok.Length - 1 && spn.Width() >= minRoomWidth)
                    {
                        spans.Add(spn);
                        spn = null;
                    }
                }
            }
            else // wall
            {
                if (spn != null) //add
                {
                    if (spn.Width() >= minRoomWidth)
                        spans.Add(spn);
                    spn = null;
                }
            }
        }

        while(spans.Count > 0)
        {
            spn = spans[0];
            Span randomSpan = spn.RandomSubSpan(minRoomWidth, maxRoomWidth);
            if (randomSpan != null)
            {
                // A room ending one lane short of either border is stretched to reach it.
                if (randomSpan.start == 1)
                    randomSpan.start = 0;
                if (randomSpan.end == walkability.Length - 2)
                    randomSpan.end = walkability.Length - 1;

                Room room = new Room();
                room.xSpan = randomSpan;
                room.zSpan = new Span();
                room.zSpan.start = ind;
                // Length runs from minRoomLength to maxRoomLength - 1. With remainingLength 7,
                // maxRoomLength is 5, and a length of 4 equals 7 - 3, so it becomes 5.
                int length = Random.Range(minRoomLength, maxRoomLength);
                if (length == remainingLength - 3)
                    length = remainingLength - 2;
                room.zSpan.end = ind + length;
                rooms.Add(room);
            }
            // Each run is tried once, so each run of free lanes gives at most one room.
            spans.Remove(spn);
        }
    }

    public static Prison CreateFirst(int index)
    {
        GameObject slice = PrefabFactory.Instance.CreateSlice(5);
        Prison pps = slice.GetComponent<Prison>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();

        // ok marks lanes left open in the fence.
        bool[] ok = new bool[pps.walkability.Length];
        for (int i = 0; i < ok.Length; i++)
        {
            ok[i] = true;
        }

        pps.addRooms(index, true);
        foreach (Room r in rooms)
        {
            // A room's side wall closes its lane unless it lies on a border lane.
            if (r.xSpan.start != 0)
                ok[r.xSpan.start] = false;
            if (r.xSpan.end != ok.Length - 1)
                ok[r.xSpan.end] = false;
        }

        // The first open inner lane gets the entry opening and is then marked closed.
        for (int i = 1; i < pps.walkability.Length - 1; i++) //find entrance
        {
            if (ok[i])
            {
                pps.createObstacle(i, 1, 0, GoalType.NONE); //opening
                ok[i] = false;
                break;
            }
        }

        pps.makeFencing(FencingType.Entrance, false, ok, true, true);

        // Every closed lane, including the opening, gets a variant 6 fence obstacle.
        for (int i = 0; i < ok.Length; i++) //landscaping and traversability
        {
            if (!ok[i])
            {
                pps.createFenceObstacle(i, 6, 0);
            }
        }

        pps.makeExterior(false, true, true, false);
        pps.Populate(0, 0, true, -1);
        // Slices with recorded top scores also get score zombies, on top of the regular
        // population.
        List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (scores.Count > 0)
            pps.AddScoreZombies(scores);
        remainingLength--;
        // Remembers where the prison starts, so addRooms skips the next two slices.
        fencingStart = index;
        return pps;
    }

    public static Prison CreateLast(int index)
    {
        GameObject slice = PrefabFactory.Instance.CreateSlice(5);
        Prison pps = slice.GetComponent<Prison>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;
        pps.Color();

        bool[] ok = new bool[pps.walkability.Length];
        Room.Component[] roomComponent = new Room.Component[ok.Length];
        for (int i = 0; i < ok.Length; i++)
        {
            ok[i] = true;
            // Border lanes stay open and keep the default component, None.
            if (i == 0 || i == ok.Length - 1)
                continue;
            roomComponent[i] = Room.Component.None;
            // roomComponent ends up with the last room's result unless a room closes the lane. A
            // corner, side wall or entrance closes a lane; front or back wall lanes stay open.
            foreach(Room r in rooms)
            {
                roomComponent[i] = r.RoomComponent(i, index);
                if (roomComponent[i] != Room.Component.None && roomComponent[i] != Room.Component.Horizontal)
                {
                    ok[i] = false;
                    break;
                }
            }
        }

        // The exit opening goes on the highest-numbered open inner lane.
        for (int i = pps.walkability.Length - 2; i > 0; i--) //find exit
        {
            if (ok[i])
            {
                pps.createObstacle(i, -1, 0, GoalType.NONE); //opening
                ok[i] = false;
                break;
            }
        }

        pps.makeFencing(FencingType.Exit, false, ok, true, true);

        for (int i = 0; i < ok.Length; i++) //pillars
        {
            if (!ok[i])
            {
                // Only room corners get a pillar here (variant 8).
                switch(roomComponent[i])
                {
                    case Room.Component.Corner_NE:
                    case Room.Component.Corner_SE:
                    case Room.Component.Corner_SW:
                    case Room.Component.Corner_NW:
                        pps.createFenceObstacle(i, 8, 0);
                        break;
                }
            }
        }

        pps.makeExterior(false, true, true, false);
        List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (scores.Count > 0)
            pps.AddScoreZombies(scores);
        else
            pps.Populate(0, 1, false, -1);

        remainingLength--;
        // Resets the inner-fence count for whatever is built next.
        horizontalSpacing = 0;
        return pps;
    }

    public static Prison CreateInterior(int index)
    {
        GameObject slice = PrefabFactory.Instance.CreateSlice(5);
        Prison pps = slice.GetComponent<Prison>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();
        // Rooms starting at this index are added before outlines are read, so their front wall
        // appears on this slice.
        pps.addRooms(index, false);

        bool[] ok = new bool[pps.walkability.Length];
        Room.Component[] roomComponent = new Room.Component[ok.Length];
        // Unlike CreateLast, border lanes are checked too, and any outline cell closes a lane. The
        // exception is an entrance on a border lane, which moves on to the next room instead.
        for (int i = 0; i < ok.Length; i++)
        {
            ok[i] = true;
            roomComponent[i] = Room.Component.None;
            foreach (Room r in rooms)
            {
                roomComponent[i] = r.RoomComponent(i, index);
                if (roomComponent[i] != Room.Component.None)
                {
                    if (roomComponent[i] == Room.Component.Entrance && (i == 0 || i == ok.Length - 1))
                        continue; //give space for vertical wall
                    ok[i] = false;
                    break;
                }
            }
        }


        pps.makeFencing(FencingType.Interior, false, ok, true, true);

        // After more than two interior slices without an inner fence, and with over five slices
        // left, a fence joins one room's right wall to the next room's left wall when only empty
        // lanes lie between them. For example, Vertical_Right at 2 and Vertical_Left at 5 fence
        // lanes 2 to 5, with end pieces 7 and 5.
        if (horizontalSpacing > 2 && remainingLength > 5) //make inner space
        {
            int start = -1;
            for(int i = 0; i < roomComponent.Length; i++)
            {
                if (start == -1)
                {
                    if (roomComponent[i] == Room.Component.Vertical_Right)
                    {
                        start = i;
                    }
                }
                else
                {
                    switch (roomComponent[i])
                    {
                        case Room.Component.Vertical_Left:
                            for (int j = i, k = start; k <= j; k++)
                            {
                                if (k == start)
                                    pps.createFenceObstacle(k, 7, 0);
                                else if (k == j)
                                    pps.createFenceObstacle(k, 5, 0);
                                else
                                    pps.createFenceObstacle(k, 0, 0);
                                // Reopening these lanes stops the pillar pass from placing a
                                // second piece on them.
                                ok[k] = true;
                            }
                            horizontalSpacing = 0;
                            start = -1;
                            break;
                        case Room.Component.None:
                            break;
                        default:
                            // Any other outline cell breaks the run.
                            start = -1;
                            break;
                    }
                }
            }
        }



        for (int i = 0; i < ok.Length; i++) //pillars
        {
            if (!ok[i])
            {
                // Closed border lanes that are not on a side wall get corner pieces 7 and 5. Other
                // lanes get a piece by component, and entrance or None lanes get none, which
                // leaves a gap.
                if (i == 0 && roomComponent[i] != Room.Component.Vertical_Left && roomComponent[i] != Room.Component.Vertical_Right)
                    pps.createFenceObstacle(i, 7, 0); //right corner
                else if (i == ok.Length - 1 && roomComponent[i] != Room.Component.Vertical_Left && roomComponent[i] != Room.Component.Vertical_Right)
                    pps.createFenceObstacle(i, 5, 0); //left corner
                else
                {
                    switch (roomComponent[i])
                    {
                        case Room.Component.Corner_NE:
                            pps.createFenceObstacle(i, 4, 0);
                            break;
                        case Room.Component.Corner_SE:
                            pps.createFenceObstacle(i, 2, 0);
                            break;
                        case Room.Component.Corner_SW:  // standard corner
                            pps.createFenceObstacle(i, 1, 0);
                            break;
                        case Room.Component.Corner_NW:
                            pps.createFenceObstacle(i, 3, 0);
                            break;
                        case Room.Component.Vertical_Left:
                        case Room.Component.Vertical_Right:
                            pps.createFenceObstacle(i, 0, -1);
                            break;
                        case Room.Component.Horizontal:
                            pps.createFenceObstacle(i, 0, 0);
                            break;
                    }
                }
            }
        }

        pps.makeExterior(false, true, true, false);
        List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (scores.Count > 0)
            pps.AddScoreZombies(scores);
        else
            pps.Populate(0, 1, false, -1);

        remainingLength--;
        // Counts this slice toward the next inner fence.
        horizontalSpacing++;
        return pps;
    }

    public static Prison CreateBlank(int index)
    {
        GameObject slice = PrefabFactory.Instance.CreateSlice(5);
        Prison pps = slice.GetComponent<Prison>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();

        pps.makeExterior(false, true, true, false);
        List<GameServiceManager.TopScore> scores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (scores.Count > 0)
            pps.AddScoreZombies(scores);
        else
            pps.Populate(0, 1, false, -1);
        // No fencing. The slice is made fully traversable after population but still counts
        // against remainingLength.
        pps.SetFullyTraversable();
        remainingLength--;
        return pps;
    }
}
