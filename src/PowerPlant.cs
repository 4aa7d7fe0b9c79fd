/*
 * Builds the power plant's slices. Each slice is a prefab placed along the forward axis at its
 * index, with each lane marked walkable or blocked. StartWalkways and EndWalkways share the static
 * walkways list. The start picks open lanes only when the list is empty, and the end reuses them
 * and then clears it, so slices built between them open the same lanes. CreateInterior hands the
 * static towerSpan on to the next slice. Every other builder clears it, so the hand-off only
 * happens between back-to-back CreateInterior calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerPlant : Slice
{
    private const int minObstacles = 0;
    private const int maxObstacles = 2;

    /// <summary>
    /// Open lanes for walkway slices. StartWalkways fills the list only when it is empty, and
    /// EndWalkways empties it after use.
    /// </summary>
    public static List<Walkway> walkways;
    /// <summary>
    /// Free span that held the previous interior slice's tower. It stays null until the first
    /// CreateInterior call, which is why the other builders test for null before clearing it.
    /// </summary>
    private static List<IndexSpan> towerSpan;

    public static Slice StartWalkways(int index, bool[] previousTraversability)
    {
        if (towerSpan != null)
            towerSpan.Clear();
        if (walkways == null)
            walkways = new List<Walkway>();

        GameObject slice = PrefabFactory.Instance.CreateSlice(27);
        PowerPlant pps = slice.GetComponent<PowerPlant>();
        if (walkways.Count == 0)
        {
            // Integer Random.Range excludes its upper bound, so this is always 2.
            int walkwayCount = Random.Range(2, 3);
            for (int i = 0; i < walkwayCount; i++)
            {
                // Picks 1 to Length - 2, so the border lanes always become gaps. Two walkways can
                // land on the same lane, leaving just one lane open.
                int randomIndex = Random.Range(1, pps.walkability.Length - 1);
                walkways.Add(new Walkway(randomIndex, Random.Range(3, 6)));
            }
        }

        pps.index = index;
        // Slices sit one unit apart along forward: index 7 moves this one 7 units from its prefab
        // position.
        pps.transform.position += Vector3.forward * index;

        // lostGround starts all true and only walkway lanes are cleared, so every lane without a
        // walkway becomes a gap.
        bool[] lostGround = new bool[pps.walkability.Length];
        for(int i = 0; i < lostGround.Length; i++)
        {
            lostGround[i] = true;
        }
        foreach (Walkway w in walkways)
        {
            lostGround[w.index] = false;
        }

        // With five lanes and walkways at 1 and 3, lanes 0, 2 and 4 become gaps and lanes 1 and 3
        // stay walkable and traversable.
        for (int i = 0; i < pps.walkability.Length; i++)
        {
            if (lostGround[i])
            {
                // A variant 0 filler closes each gap lane, where EndWalkways uses variant 2.
                pps.createSpecialObstacle(i, 0, 0, false, true);
                pps.SetWalkability(i, false);
                pps.traversability[i] = false;

                // Edge pieces go where a gap run meets a walkway or the slice border. The flag is
                // false on the lower-index side and true on the higher one, so in the five-lane
                // example lane 2 gets both pieces.
                if (i == 0 || lostGround[i - 1] == false)
                {
                    pps.createSpecialObstacle(i, 4, 0, false, true);
                }

                if (i == pps.walkability.Length - 1 || lostGround[i + 1] == false)
                {
                    pps.createSpecialObstacle(i, 4, 0, true, true);
                }
            }
            else
            {
                pps.SetWalkability(i, true);
                pps.traversability[i] = true;
            }
        }

        pps.makeFencing(FencingType.Interior, true, null, true, true);
        pps.Color();
        pps.makeExterior(true, true, true, false);
        // Traversability is computed only after every lane and fence piece is placed.
        pps.ComputeTraversability();
        return pps;
    }

    public static Slice EndWalkways(int index, bool[] previousTraversability)
    {
        if (towerSpan != null)
            towerSpan.Clear();
        if (walkways == null)
            walkways = new List<Walkway>();

        GameObject slice = PrefabFactory.Instance.CreateSlice(27);
        PowerPlant pps = slice.GetComponent<PowerPlant>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        bool[] lostGround = new bool[pps.walkability.Length];
        for (int i = 0; i < lostGround.Length; i++)
        {
            lostGround[i] = true;
        }
        // Reuses the lanes picked by StartWalkways. If none were picked, the list is empty and
        // every lane becomes a gap.
        foreach (Walkway w in walkways)
        {
            lostGround[w.index] = false;
        }

        for (int i = 0; i < pps.walkability.Length; i++)
        {
            if (lostGround[i])
            {
                // Variant 2 filler here, against variant 0 in StartWalkways.
                pps.createSpecialObstacle(i, 2, 0, false, true);
                pps.SetWalkability(i, false);
                pps.traversability[i] = false;

                if (i == 0 || lostGround[i - 1] == false)
                {
                    pps.createSpecialObstacle(i, 4, 0, false, true);
                }

                if (i == pps.walkability.Length - 1 || lostGround[i + 1] == false)
                {
                    pps.createSpecialObstacle(i, 4, 0, true, true);
                }
            }
            else
            {
                pps.SetWalkability(i, true);
                pps.traversability[i] = true;
            }
        }

        pps.makeFencing(FencingType.Interior, true, null, true, true);
        pps.Color();
        pps.makeExterior(true, true, true, false);
        pps.ComputeTraversability();

        // Clearing the list lets the next StartWalkways pick fresh lanes.
        walkways.Clear();

        return pps;
    }

    public static Slice CreateBlank(int index, bool[] previousTraversability)
    {
        if (towerSpan != null)
            towerSpan.Clear();

        GameObject slice = PrefabFactory.Instance.CreateSlice(25);
        PowerPlant pps = slice.GetComponent<PowerPlant>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();
        // Copies the previous slice's traversability before marking this slice fully traversable.
        pps.SetTraversability(previousTraversability);
        pps.SetFullyTraversable();
        pps.makeExterior(false, true, true, false);
        pps.Populate(0, 1, false, -1);
        pps.ComputeTraversability();

        return pps;
    }

    public static Slice CreateEntrance(int index, bool[] previousTraversability)
    {
        if (towerSpan != null)
            towerSpan.Clear();

        GameObject slice = PrefabFactory.Instance.CreateSlice(25);
        PowerPlant pps = slice.GetComponent<PowerPlant>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();
        // Integer Range(0, 2) yields 0 or 1, giving an even chance of either entrance fencing.
        pps.makeFencing(Random.Range(0, 2) == 0 ? FencingType.EntranceLeft : FencingType.EntranceIsland, true, null, true, true);
        pps.makeExterior(true, true, true, false);
        pps.Populate(0, 1, false, -1);
        pps.ComputeTraversability();
        
        return pps;
    }

    public static Slice CreateExit(int index, bool[] previousTraversability)
    {
        if (towerSpan != null)
            towerSpan.Clear();

        GameObject slice = PrefabFactory.Instance.CreateSlice(25);
        PowerPlant pps = slice.GetComponent<PowerPlant>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();
        // Even chance of either exit fencing.
        pps.makeFencing(Random.Range(0, 2) == 0 ? FencingType.ExitIndex3 : FencingType.ExitIndex4, true, null, true, true);
        pps.makeExterior(true, true, true, false);
        pps.Populate(0, 1, false, -1);
        pps.ComputeTraversability();

        return pps;
    }

    public static Slice CreateInterior(int index, bool[] previousTraversability, bool makeNewTowers = true, bool makeMonster = false)
    {
        // Created on first use and not cleared here, because the previous interior slice's tower
        // span is read below.
        if (towerSpan == null)
            towerSpan = new List<IndexSpan>();

        GameObject slice = PrefabFactory.Instance.CreateSlice(25);
        PowerPlant pps = slice.GetComponent<PowerPlant>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();
        pps.SetTraversability(previousTraversability);
        pps.makeFencing(FencingType.Interior, true, null, true, true);
        // The two lanes that held the previous slice's tower are blocked here too, after fencing.
        // The span is then dropped, so a tower affects only the next slice.
        if (towerSpan.Count > 0)    //remove buildings used for towers fence
        {
            pps.walkability[towerSpan[0].startIndex] = false;
            pps.walkability[towerSpan[0].startIndex + 1] = false;
            towerSpan.Clear();
        }

        pps.makeInterior(Random.Range(0, 3), true, true);
        pps.makeExterior(true, true, true, false);
        
        // A tower needs a free span exactly two wide, a one-in-three roll and makeNewTowers. A
        // startIndex of -1 means no span was found.
        IndexSpan span = pps.GetFreeIndexSpan(2);
        int ind;
        List<int> removedTraversability = new List<int>();
        if (span.startIndex != -1 && Random.Range(0, 3) == 0 && span.width == 2 && makeNewTowers)
        {
            // Range(0, width - 1) is Range(0, 1), so ind always equals span.startIndex.
            ind = span.startIndex + Random.Range(0, span.width - 1);
            bool right = Random.Range(0, 2) == 0;
            // The tower sits on the second lane when right is true, else on the first. Both lanes
            // are blocked either way.
            pps.createSpecialObstacle((right) ? ind + 1 : ind, 3, 0, right, true); //tower
            pps.walkability[ind] = false;
            pps.walkability[ind + 1] = false;
            towerSpan.Add(span);
        }

        span = pps.GetFreeIndexSpan(3);
        // Half the time, one obstacle one to three lanes wide goes into a free span. The case is
        // drawn from 0 to width - 1, so a one-lane span only ever gets case 0, and a draw of 3 or
        // more matches no case and adds nothing.
        if (span.startIndex != -1 && Random.Range(0, 2) == 0)
        {
            switch(Random.Range(0, span.width))
            {
                case 0: //RC
                    // Single-lane obstacle with one of four rotations (0 to 3) and a random flag.
                    ind = span.startIndex + Random.Range(0, span.width);
                    pps.createSpecialObstacle(ind, 0, Random.Range(0, 4), Random.Range(0, 2) == 0, true); 
                    pps.walkability[ind] = false;
                    removedTraversability.Add(ind);
                    break;
                case 1: //2x1
                    // The offset keeps both lanes inside the span: width 2 gives offset 0, and
                    // width 3 gives 0 or 1.
                    ind = span.startIndex + Random.Range(0, span.width - 1);
                    pps.createSpecialObstacle(ind, 1, 0, false, true); 
                    pps.walkability[ind] = false;
                    pps.walkability[ind + 1] = false;
                    removedTraversability.Add(ind);
                    removedTraversability.Add(ind + 1);
                    break;
                case 2: //3x1
                    // Width 3 gives offset 0, so the three lanes fill the span exactly.
                    ind = span.startIndex + Random.Range(0, span.width - 2);
                    pps.createSpecialObstacle(ind, 2, 0, false, true); 
                    pps.walkability[ind] = false;
                    pps.walkability[ind + 1] = false;
                    pps.walkability[ind + 2] = false;
                    removedTraversability.Add(ind);
                    removedTraversability.Add(ind + 1);
                    removedTraversability.Add(ind + 2);
                    break;
            }
        }

        if (makeMonster)
        {
            // A monster replaces normal population. When GetFreeIndex finds no lane (-1), the
            // slice gets neither.
            int monsterIndex = pps.GetFreeIndex();
            if (monsterIndex != -1)
            {
                NuclearMonster.Create(pps, monsterIndex);
            }
        }
        else
        {
            pps.Populate(0, 1, false, -1);
        }
        pps.ComputeTraversability();

        // Obstacle lanes were blocked only while population and traversability were worked out.
        // They become walkable again afterwards, while tower lanes stay blocked.
        foreach (int i in removedTraversability)
        {
            pps.walkability[i] = true;
        }

        return pps;
    }

    public static Slice CreateInteriorBlank(int index, bool[] previousTraversability)
    {
        // Interior fencing with no tower or obstacle. Clearing towerSpan means the next
        // CreateInterior blocks no lanes.
        if (towerSpan != null)
            towerSpan.Clear();

        GameObject slice = PrefabFactory.Instance.CreateSlice(25);
        PowerPlant pps = slice.GetComponent<PowerPlant>();
        pps.index = index;
        pps.transform.position += Vector3.forward * index;

        pps.Color();
        pps.SetTraversability(previousTraversability);
        pps.makeFencing(FencingType.Interior, true, null, true, true);
        pps.makeExterior(true, true, true, false);
        pps.Populate(0, 1, false, -1);
        pps.ComputeTraversability();

        return pps;
    }
}
