/*
 * Builds and maintains a scrolling strip of twenty level slices, each made for an integer coverage
 * position, by handing the choice of slice content to a chain of zones. StartMap fills the array
 * from coverage -8 upward. UpdateProgress later drops the oldest slice and appends one after the
 * newest whenever the reported progress comes within 10 of the last slice's index. Each new slice
 * comes from makeNextSlice, which asks the current Zone for a slice; when the zone returns null
 * because it is used up, the zone picks its successor and that successor is asked instead. A Zone
 * queues slice types in pendingSliceTypes, either one decision at a time or as a whole fixed
 * sequence, and turns each dequeued type into a Slice through the static factories of the area
 * classes. It passes along the previous slice's traversability so consecutive slices line up, and
 * static fields on Zone carry that context across zone boundaries and map restarts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour
{
	
	// objects to instantiate
	public UnityEngine.Object[] slicePrefabs;
    /// <summary>
    /// When set, StartZone begins with the tutorial zone even if GameData.hasDoneTutorial is
    /// non-zero; StartZone reads it through Instance, so it must be set on the object that
    /// FindObjectOfType finds.
    /// </summary>
    public bool forceTutorial;

    /// <summary>
    /// Live window of slices ordered oldest first, slot 0 being the oldest; StartMap allocates it,
    /// so SliceAt, SliceAtIndex and UpdateProgress need StartMap to have run before them.
    /// </summary>
    Slice[] slices;
    private bool lastWaterDirection = false;
    private int lastRoadDir;
    private int roads = 0;
    private int waters = 0;
    /// <summary>
    /// Static, so it lives apart from any scene object; StartZone resets it to None at every map
    /// start, whichever zone is chosen.
    /// </summary>
    public static SoundscapeType lastSoundscape = SoundscapeType.None;

    private static MapGenerator _instance;
    public static MapGenerator Instance
    {
        get {
            // Looked up on first access and cached; Unity's overloaded null check also treats a
            // destroyed instance as null, so a destroyed generator triggers a fresh search, and
            // with none in the scene this returns null each time.
            if (_instance == null) {
                _instance = FindObjectOfType<MapGenerator>();
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// Resets zone selection, builds all twenty slices in order for coverages -8 through 11, and
    /// returns 8, the array slot of the slice built with coverage 0.
    /// </summary>
    public int StartMap()
    {
        slices = new Slice[20];
        // The zone has to exist before the loop, because every makeNextSlice call reads
        // currentZone.
        currentZone = Zone.StartZone();
	    int start = -8;
		for (int i=0; i < slices.Length; i++)
		{
            // start++ passes the current value and then increments, so slot i gets coverage i - 8:
            // slot 0 gets -8, slot 8 gets 0 and slot 19 gets 11.
            Slice next = makeNextSlice(start++, i);
            slices[i] = next;
		}

        return 8;
    }


    /// <summary>
    /// Rounds z to the nearest integer and scans the whole window for a slice whose Index()
    /// matches, so z = 3.6 looks for 4. Mathf.Round sends exact halves to the even neighbour, so z
    /// = 2.5 looks for 2. Returns null when no live slice has that index.
    /// </summary>
    public Slice SliceAt(float z) {
        int index = (int)Mathf.Round(z);
        foreach (Slice slice in slices) {
            if (slice.Index() == index) {
                return slice;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up by array slot rather than by slice index; slot 0 is the oldest live slice, and a
    /// slot outside 0 to 19 gives null instead of throwing.
    /// </summary>
    public Slice SliceAtIndex (int ind)
    {
        if (ind < 0 || ind >= slices.Length) {
            return null;
        }
        return slices[ind];
    }

    /// <summary>
    /// Advances the window by at most one slice per call. When the newest slice's index is less
    /// than 10 ahead of progress, the oldest slice's object is destroyed, the rest move down one
    /// slot, and a slice for coverage lastIndex + 1 fills the last slot; it then returns -1,
    /// otherwise 0. For example, lastIndex 11 with progress 2 gives 11 - 2 = 9 &lt; 10, so a slice
    /// is added for coverage 12; with progress 1 the gap is 10 and nothing changes.
    /// </summary>
    public int UpdateProgress(int progress)
	{
        int lastIndex = slices[slices.Length - 1].Index();
        if (lastIndex - progress < 10) {
            // The oldest slice's object is destroyed before its slot is overwritten; after the
            // shift the array no longer refers to it.
            Destroy(slices[0].gameObject);
            // Shifting in place keeps the array oldest first, which this method relies on when it
            // reads slot 0 and the last slot.
            for (int i=0; i<slices.Length-1; i++)
            {
                slices[i] = slices[i+1];
            }
            
            // After the shift the last two slots refer to the same slice; this assignment replaces
            // the duplicate in the final slot with the new slice.
            slices[slices.Length - 1] = makeNextSlice(lastIndex + 1, slices.Length - 1);

            // Passes the index of the new oldest slice, so the camera's lower z bound follows the
            // oldest slice still alive.
            CameraFollow.IncreaseMinZ(slices[0].Index());
            return -1;
        }

        return 0;
	}

    /// <summary>
    /// A null from the zone means it has nothing queued and no budget left. Every zone that
    /// MakeNextZone can return is given a positive length, so the second MakeNextSlice call on the
    /// new zone yields a slice for the same coverage.
    /// </summary>
    private Slice makeNextSlice (int coverage, int ind)
    {

        Slice result = currentZone.MakeNextSlice(coverage);

        if (result == null) {
            currentZone = currentZone.MakeNextZone(coverage);
            result = currentZone.MakeNextSlice(coverage);
        }
        return result;
        
        
    }
    
    /// <summary>
    /// Supplies the next slice; only StartMap and makeNextSlice replace it.
    /// </summary>
    private Zone currentZone;


    /// <summary>
    /// Decides which slice types come next within one stretch of the level and builds them. length
    /// counts slices not yet assigned, progress counts slices assigned so far, and
    /// pendingSliceTypes holds types chosen but not yet built, taken from the front.
    /// </summary>
    private class Zone
    {

        private ZoneType zoneType;
        /// <summary>
        /// Remaining slice budget; each choice subtracts the number of types it queues, and zones
        /// that queue a whole fixed sequence set it straight to 0.
        /// </summary>
        private int length;
        private int totalLength;
        private int progress; // how many slices we have made so far
        /// <summary>
        /// Shared by every zone, so tests on it at the start of a zone see the last type chosen by
        /// the previous zone.
        /// </summary>
        private static SliceType lastChosenSliceType;
        /// <summary>
        /// Static record of the last built slice; its traversability goes to the next slice's
        /// factory, across zone boundaries and across map restarts.
        /// </summary>
        static private Slice lastSlice;
        /// <summary>
        /// First-in, first-out: types are appended by ChooseNextSlices and removed from index 0 by
        /// MakeNextSlice.
        /// </summary>
        private List<SliceType> pendingSliceTypes;

        private bool hasFeatureSlice = false;
        

        /// <summary>
        /// Type of the zone most recently left, written by MakeNextZone; Town skips its entrance
        /// slice when this is Tesla or Town.
        /// </summary>
        private static ZoneType lastZoneType;

        /// <summary>
        /// Starting at Clearing means the first Camp, PowerPlant or Tesla pick is never redirected.
        /// </summary>
        private static ZoneType lastFeatureZone = ZoneType.Clearing; // last feature zone (camp, power plant or tesla)

        // static factory methods for zones

        public static Zone StartZone() {
            Zone result;
            lastSoundscape = SoundscapeType.None;
            // The saved flag is set to 1 as soon as the tutorial zone is chosen, not when the
            // tutorial is finished.
            if (GameData.hasDoneTutorial == 0 || MapGenerator.Instance.forceTutorial) {

                GameData.hasDoneTutorial = 1;
                result = TutorialZone();
            }
            else {
                // Otherwise the map opens with twelve Clearing slices, one per ChooseNextSlices
                // call.
                result = new Zone();
                result.zoneType = ZoneType.Clearing;
                result.length = 12;
                result.totalLength = result.length;
                result.progress = 0;
                result.pendingSliceTypes = new List<SliceType>();
                // Road.lastRoadIndex is reset only on this branch; the tutorial branch leaves it
                // as it was.
                Road.lastRoadIndex = -100;
            }
            return result;
        }

        /// <summary>
        /// The length of 100 only keeps MakeNextSlice from reporting the zone as empty before its
        /// first choice; ChooseNextSlices then queues the whole tutorial at once and sets length to
        /// 0.
        /// </summary>
        public static Zone TutorialZone() {
            Zone result = new Zone();
            result.zoneType = ZoneType.Tutorial;
            result.length = 100;
            result.totalLength = result.length;
            result.progress = 0;
            result.pendingSliceTypes = new List<SliceType>();
            return result;
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so a woods zone gets a budget of 5 to 9
        /// slices.
        /// </summary>
        public static Zone WoodsZone() {
            Zone result = new Zone();
            result.zoneType = ZoneType.Woods;
            result.length = UnityEngine.Random.Range (5, 10);
            result.totalLength = result.length;
            result.progress = 0;
            result.pendingSliceTypes = new List<SliceType>();
            return result;
        }

        /// <summary>
        /// Never gives two camps as consecutive feature zones: if the last feature was a camp, a
        /// power plant zone is made instead. This cannot loop, because PowerPlantZone only sends
        /// back here when the last feature was a power plant. Otherwise the budget is 14 to 22
        /// slices.
        /// </summary>
        public static Zone CampZone() {
            if (Zone.lastFeatureZone == ZoneType.Camp) {
                return PowerPlantZone();
            }
            Zone result = new Zone();
            result.zoneType = ZoneType.Camp;
            result.length = UnityEngine.Random.Range(14, 23);
            result.totalLength = result.length;
            result.progress = 0;
            result.pendingSliceTypes = new List<SliceType>();
            Zone.lastFeatureZone = ZoneType.Camp;
            return result;
        }

        /// <summary>
        /// Budget of 6 to 14 slices; town zones leave lastFeatureZone unchanged, so they don't
        /// count as features for the redirect rules.
        /// </summary>
        public static Zone TownZone() {
            Zone result = new Zone();
            result.zoneType = ZoneType.Town;
            result.length = UnityEngine.Random.Range (6, 15);
            result.totalLength = result.length;
            result.progress = 0;
            result.pendingSliceTypes = new List<SliceType>();
            result.hasFeatureSlice = false;
            return result;
        }

        /// <summary>
        /// Mirrors CampZone: a power plant directly after a power plant feature becomes a camp. The
        /// length of 200 only marks the zone as non-empty until ChooseNextSlices queues the full
        /// sequence and sets length to 0.
        /// </summary>
        public static Zone PowerPlantZone() {
            if (Zone.lastFeatureZone == ZoneType.PowerPlant) {
                return CampZone();
            }
            Zone result = new Zone();
            result.zoneType = ZoneType.PowerPlant;
            result.length = 200;
            result.totalLength = result.length;
            result.progress = 0;
            result.pendingSliceTypes = new List<SliceType>();
            Zone.lastFeatureZone = ZoneType.PowerPlant;
            return result;
        }

        /// <summary>
        /// Builds a Tesla zone of 12 to 14 slices. If the last feature was already Tesla it makes a
        /// power plant instead, and PowerPlantZone then builds one, since the last feature is not a
        /// power plant.
        /// </summary>
        public static Zone SpecialZone() {
            if (Zone.lastFeatureZone == ZoneType.Tesla) {
                return PowerPlantZone();
            }
            Zone result = new Zone();
            result.zoneType = ZoneType.Tesla;
            result.length = UnityEngine.Random.Range(12, 15);
            result.totalLength = result.length;
            result.progress = 0;
            result.pendingSliceTypes = new List<SliceType>();
            Zone.lastFeatureZone = ZoneType.Tesla;
            return result;
        }


        // puts the next few slices for this zone into pendingSliceTypes
        public void ChooseNextSlices() {
            // One draw serves all branch tests for this call; in Town it is compared with both 0.1
            // and 0.8, so when no other obstacle condition holds, draws from 0.1 up to 0.8 give
            // roads.
            float random = UnityEngine.Random.Range(0f, 1.0f);
            switch (this.zoneType) {
                
                case ZoneType.Woods:
                    // Grass is forced on the zone's first slice, right after a stream run and
                    // right after an emergency road, and otherwise on 80% of draws, so two stream
                    // runs are always separated by at least one grass slice.
                    if (this.progress == 0 || random < 0.8f || Zone.lastChosenSliceType == SliceType.Woods_Stream || Zone.lastChosenSliceType == SliceType.Road_Emergency) {
                        // just one clean slice
                        this.pendingSliceTypes.Add(SliceType.Woods_Grass);
                        this.length -= 1;
                        this.progress += 1;
                        Zone.lastChosenSliceType = SliceType.Woods_Grass;
                    }
                    else {
                        // Run length 1 to 8, paired with weights 14, 20, 18, 12, 6, 2, 1, 1 (total
                        // 74), so a 2-slice run is the likeliest at 20 in 74. The loop below stops
                        // when the budget runs out, so a draw of 6 with length 3 queues only 3
                        // streams.
                        int numWaterSlices = Probability.GetWeightedChoice(
                            new int[]{1, 2, 3, 4, 5, 6, 7, 8},
                            new int[]{14, 20, 18, 12, 6, 2, 1, 1});
                        Water.numSameDir = 0;
                        for (int i = 0; i < numWaterSlices && this.length > 0; i++) {

                            this.pendingSliceTypes.Add(SliceType.Woods_Stream);
                            this.length -= 1;
                            this.progress += 1;
                        }
                        Zone.lastChosenSliceType = SliceType.Woods_Stream;
                    }
                    break;
                case ZoneType.Town:
                    // The entrance can only be the zone's first slice, and is skipped when the
                    // zone before was Tesla or Town.
                    if (this.progress == 0 && Zone.lastZoneType != ZoneType.Tesla && Zone.lastZoneType != ZoneType.Town) {
                        this.pendingSliceTypes.Add(SliceType.Town_Entrance);
                        this.length -= 1;
						this.progress += 1;
						Zone.lastChosenSliceType = SliceType.Town_Entrance;
                    }
                    else {
                        // Obstacle slices come on 10% of draws, always right after any road slice,
                        // and whenever Town.LeftBuilding or Town.RightBuilding is above 0.
                        if (random < 0.1f || Zone.lastChosenSliceType == SliceType.Road_Emergency ||
                            Zone.lastChosenSliceType == SliceType.Road_Regular || Zone.lastChosenSliceType == SliceType.Road_Parked ||
                            Town.LeftBuilding() > 0 || Town.RightBuilding() > 0) {
                            // slices with obstacles
                            int leftSize = Town.LeftBuilding();
                            int rightSize = Town.RightBuilding();
                            // A side with no building starts one at 1-in-4 odds. Half of those
                            // become size 4 when at least 4 slices remain; the rest, or any that
                            // can't fit 4, become size 2 when at least 2 remain. With 1 slice left
                            // no building starts, and with length 3 a size-4 coin falls back to
                            // size 2.
                            if (leftSize == 0 && UnityEngine.Random.Range(0, 4) == 0) {
                                if (UnityEngine.Random.Range(0, 2) == 0 && this.length >= 4) {
                                    leftSize = 4;
                                }
                                else if (this.length >= 2) {
                                    leftSize = 2;
                                }
                            }
                            if (rightSize == 0 && UnityEngine.Random.Range(0, 4) == 0) {
                                if (UnityEngine.Random.Range(0, 2) == 0 && this.length >= 4) {
                                    rightSize = 4;
                                }
                                else if (this.length >= 2) {
                                    rightSize = 2;
                                }
                            }
                            // Both sizes are written back every time, including non-zero values
                            // just read from Town.
                            Town.SetBuildings(leftSize, rightSize);

                            // Directly after a road, street lights, poles or a hydrant is picked
                            // with equal odds, so every road run in a town is followed by one of
                            // them while budget remains; otherwise the obstacle slice is cars and
                            // barrels.
                            if (lastChosenSliceType == SliceType.Road_Emergency || 
                                lastChosenSliceType == SliceType.Road_Regular ||
                                lastChosenSliceType == SliceType.Road_Parked) {
                                switch(UnityEngine.Random.Range(0, 3)) {
                                    case 0:
                                        this.pendingSliceTypes.Add(SliceType.Town_StreetLights);
                                        lastChosenSliceType = SliceType.Town_StreetLights;
                                        break;
                                    case 1:
                                        this.pendingSliceTypes.Add(SliceType.Town_Poles);
                                        lastChosenSliceType = SliceType.Town_Poles;
                                        break;
                                    default:
                                        this.pendingSliceTypes.Add(SliceType.Town_Hydrant);
                                        lastChosenSliceType = SliceType.Town_Hydrant;
                                        break;
                                }
                            }
                            else {
                                this.pendingSliceTypes.Add(SliceType.Town_CarsAndBarrels);
                                Zone.lastChosenSliceType = SliceType.Town_CarsAndBarrels;
                            }
                            this.length -= 1;
                            this.progress += 1;
                        }
                        else if (random < 0.8f) {
                            // Queues 2 or 3 regular road slices, cut short if the budget runs out
                            // first.
                            int numRoads = UnityEngine.Random.Range(2, 4);
                            for (int i = 0; i < numRoads && this.length > 0; i++) {
                                this.pendingSliceTypes.Add(SliceType.Road_Regular);
                                this.length -= 1;
                                this.progress += 1;
                            }
                            Zone.lastChosenSliceType = SliceType.Road_Regular;
                        }
                        else if (UnityEngine.Random.Range(0, 4) == 0 && this.length >= 5) {
                            // Called once for the whole park, before any of its five types are
                            // queued or built.
                            Park.SetObstacles();
                            this.pendingSliceTypes.Add(SliceType.Town_Park_Buffer);
                            this.pendingSliceTypes.Add(SliceType.Town_Park_Blank);
                            this.pendingSliceTypes.Add(SliceType.Town_Park_Swings);
                            this.pendingSliceTypes.Add(SliceType.Town_Park_Blank);
                            this.pendingSliceTypes.Add(SliceType.Town_Park_Buffer);
                            lastChosenSliceType = SliceType.Town_Park_Buffer;
                            this.length -= 5;
                            this.progress += 5;
                        }
                        else {
                            this.pendingSliceTypes.Add(SliceType.Town_Blank);
                            this.length -= 1;
                            this.progress += 1;
                            lastChosenSliceType = SliceType.Town_Blank;
                        }
                    }
                    break;

                case ZoneType.Tesla:
                    // The slice type comes from position, and the progress == 0 || length == 1
                    // test runs first. A budget of 12 traces to Blank, Entrance, Interior_Blank,
                    // six Interior (lengths 9 to 4), Interior_Blank at length 3, Exit at length 2
                    // and Blank at length 1.
                    if (this.progress == 0 || this.length == 1) {
                        this.pendingSliceTypes.Add(SliceType.Tesla_Blank);
                        lastChosenSliceType = SliceType.Tesla_Blank;
                    }
                    else if (this.progress == 1) {
                        this.pendingSliceTypes.Add(SliceType.Tesla_Entrance);
                        lastChosenSliceType = SliceType.Tesla_Entrance;
                    }
                    else if (this.progress == 2) {
                        this.pendingSliceTypes.Add(SliceType.Tesla_Interior_Blank);
                        lastChosenSliceType = SliceType.Tesla_Interior_Blank;
                    }
                    else if (this.length == 3) {
                        this.pendingSliceTypes.Add(SliceType.Tesla_Interior_Blank);
                        lastChosenSliceType = SliceType.Tesla_Interior_Blank;
                    }
                    else if (this.length == 2) {
                        this.pendingSliceTypes.Add(SliceType.Tesla_Exit);
                        lastChosenSliceType = SliceType.Tesla_Exit;
                    }
                    else {
                        this.pendingSliceTypes.Add(SliceType.Tesla_Interior);
                        lastChosenSliceType = SliceType.Tesla_Interior;
                    }
                    this.length--;
                    this.progress++;
                    break;

                case ZoneType.Tutorial:
                    // Queues the whole tutorial in one call, 25 types ending in a stream, and
                    // zeroes length so the zone ends once the queue is drained.
                    for (int i = 0; i < 10; i++) {
                        this.pendingSliceTypes.Add(SliceType.Tutorial_CenterPath);
                    }
                    this.pendingSliceTypes.Add(SliceType.Tutorial_FirstKink_Pre);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_FirstKink);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_SecondKink_Pre);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_SecondKink);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_SecondKink_Post);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_SecondPath_Zombie);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_SecondPath_Exit);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_Blank);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_Sparse_Zombies);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
                    this.pendingSliceTypes.Add(SliceType.Tutorial_Sparse_Zombies);
                    this.pendingSliceTypes.Add(SliceType.Woods_Stream);
                    this.length = 0;
                    break;

                case ZoneType.Clearing:
                    // One clearing per call until the budget is spent.
                    this.pendingSliceTypes.Add(SliceType.Clearing);
                    Zone.lastChosenSliceType = SliceType.Clearing;
                    this.length -= 1;
                    this.progress += 1;
                    break;

                case ZoneType.Camp:
                    // Same positional pattern as Tesla with camp types; the smallest camp of 14
                    // gives Blank, Entrance, Interior_Blank, eight Interior, Interior_Blank, Exit,
                    // Blank.
                    if (this.progress == 0 || this.length == 1) {
                        this.pendingSliceTypes.Add(SliceType.Camp_Blank);
                        lastChosenSliceType = SliceType.Camp_Blank;
                    }
                    else if (this.progress == 1) {
                        this.pendingSliceTypes.Add(SliceType.Camp_Entrance);
                        lastChosenSliceType = SliceType.Camp_Entrance;
                    }
                    else if (this.progress == 2) {
                        this.pendingSliceTypes.Add(SliceType.Camp_Interior_Blank);
                        lastChosenSliceType = SliceType.Camp_Interior_Blank;
                    }

                    else if (this.length == 3) {
                        this.pendingSliceTypes.Add(SliceType.Camp_Interior_Blank);
                        lastChosenSliceType = SliceType.Camp_Interior_Blank;
                    }
                    else if (this.length == 2) {
                        this.pendingSliceTypes.Add(SliceType.Camp_Exit);
                        lastChosenSliceType = SliceType.Camp_Exit;
                    }
                    else {
                        this.pendingSliceTypes.Add(SliceType.Camp_Interior);
                        lastChosenSliceType = SliceType.Camp_Interior;
                    }
                    this.length--;
                    this.progress++;
                    break;

                case ZoneType.PowerPlant:
                    // Queues the entire plant in one call: an entrance section with 4 to 7
                    // interiors, a walkway section with 6 to 22 walkways between its start,
                    // no-platform and end slices, and a final section before the exit. That is 31
                    // to 53 slices in all, and length is set to 0 at the end.
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Blank);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Entrance);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior_Blank);
                    int numInteriors = UnityEngine.Random.Range(4, 8);
                    for (int i=0; i<numInteriors; i++) {
                        this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior);
                    }
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior_NoNewTowers);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior_Blank);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Walkways_Start);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Walkways_NoPlatform);
                    
                    numInteriors = UnityEngine.Random.Range(6, 23);
                    for (int i=0; i<numInteriors; i++) {
                        this.pendingSliceTypes.Add(SliceType.PowerPlant_Walkways);
                    }
                    
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Walkways_NoPlatform);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Walkways_NoPlatform);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Walkways_End);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior_Blank);

                    numInteriors = UnityEngine.Random.Range(6, 10);
                    // Runs numInteriors - 1 times, so a draw of 6 to 9 gives 5 to 8 plain
                    // interiors before the monster interior.
                    for (int i=0; i<numInteriors - 1; i++) {
                        this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior);
                    }
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior_Monster);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior_NoNewTowers);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Interior_Blank);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Exit);
                    this.pendingSliceTypes.Add(SliceType.PowerPlant_Blank);
                    // Only the final queued type is recorded as the last choice.
                    lastChosenSliceType = SliceType.PowerPlant_Blank;
                    this.length = 0;
                    break;
            }
        }


        public Slice MakeNextSlice(int coverage) {
            // Returns null only when the budget is spent and nothing is queued, which is
            // makeNextSlice's signal to change zone.
            if (this.length <= 0 && this.pendingSliceTypes.Count == 0) {
                return null;
            }
            // With length above 0, every branch of ChooseNextSlices queues at least one type, so
            // index 0 exists after the refill.
            if (this.pendingSliceTypes.Count == 0) {
                ChooseNextSlices();
            }
            SliceType type = this.pendingSliceTypes[0];
            this.pendingSliceTypes.RemoveAt(0);
            // When no slice has been built yet, the factory gets an empty traversability array.
            Slice result = sliceTypeToSlice(coverage, type, Zone.lastSlice != null ? Zone.lastSlice.Traversability() : new bool[]{});
            // Kept statically so the next slice lines up with this one even when it comes from a
            // new zone.
            Zone.lastSlice = result;
            return result;
        }



        public Zone MakeNextZone(int coverage) {
            // must make zone after current one, and not another of the same type
            Zone.lastZoneType = this.zoneType;
            // Records the zone being left, then picks a successor with equal odds among the
            // options for the current type. A pick of Camp, PowerPlant or Tesla may be swapped by
            // that factory's repeat rule, so Town drawing PowerPlant after a power plant gets a
            // camp.
            float random = UnityEngine.Random.Range(0f, 1f);
            switch (this.zoneType) {
                case ZoneType.Woods:
                    // Woods leads to Camp, PowerPlant or Town, one third each before redirects.
                    switch (UnityEngine.Random.Range(0, 3)) {
                        case 0:
                            return CampZone();
                        case 1:
                            return PowerPlantZone();
                        default:
                            return TownZone();
                    }
                
                case ZoneType.Town:
                    // Town leads to Woods, PowerPlant or Tesla, one third each before redirects.
                    switch (UnityEngine.Random.Range(0, 3)) {
                        case 0:
                            return WoodsZone();
                        case 1:
                            return PowerPlantZone();
                        default:
                            return SpecialZone();
                    }
                
                case ZoneType.Tutorial:
                    return WoodsZone();

                case ZoneType.Tesla:
                    // Tesla goes on to Town or Woods with even odds.
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        return TownZone();
                    }
                    return WoodsZone();
                
                case ZoneType.Camp:
                    return WoodsZone();

                case ZoneType.PowerPlant:
                    // PowerPlant leads to Woods, Camp or Town, one third each before redirects.
                    switch (UnityEngine.Random.Range(0, 3)) {
                        case 0:
                            return WoodsZone();
                        case 1:
                            return CampZone();
                        default:
                            return TownZone();
                    }

                default:
                    // Clearing, the opening zone, reaches this five-way choice, each option at one
                    // in five.
                    switch (UnityEngine.Random.Range(0, 5)) {
                        case 0:
                            return WoodsZone();
                        case 1:
                            return CampZone();
                        case 2:
                            return PowerPlantZone();
                        case 3:
                            return SpecialZone();
                        default:
                            return TownZone();
                    }
            }

        }

        

        /// <summary>
        /// Values are numbered from 0 in declaration order, so inserting a member shifts every
        /// later value.
        /// </summary>
        enum SliceType {
            Graveyard_Grass = 0,
            Graveyard_Fencing,
            Graveyard_Blank,
            Graveyard_Blank_Gun,
            Graveyard_MausBorder,
            Graveyard_Mausoleum,
            Woods_Grass,
            Woods_Camp,
            Woods_Stream,
            Woods_Poles,
            Town_Entrance,
            Town_CarsAndBarrels,
            Town_StreetLights,
            Town_Hydrant,
            Town_Park_Swings,
            Town_Park_Blank,
            Town_Park_Buffer,
            Town_Blank,
            Town_Station_Blank,
            Town_GasStation,
            Town_Poles,
            Town_Barrel_Buildings,
            Town_RollingBarrels,
            Prison_Blank,
            Prison_Entrance,
            Prison_Exit,
            Prison_Interior,
            Road_Parked,
            Road_Emergency,
            Road_Regular,
            Tutorial_CenterPath,
            Tutorial_SecondPath_Exit,
            Tutorial_SecondPath,
            Tutorial_SecondPath_Blockage,
            Tutorial_SecondPath_Zombie,
            Tutorial_FirstKink,
            Tutorial_FirstKink_Pre,
            Tutorial_FirstKink_Post,
            Tutorial_SecondKink,
            Tutorial_SecondKink_Pre,
            Tutorial_SecondKink_Post,
            Tutorial_FirstPath,
            Tutorial_FirstPath_Pistol,
            Tutorial_Sparse,
            Tutorial_Sparse_Zombies,
            Tutorial_Blank,
            Clearing,
            Tesla_Blank,
            Tesla_Entrance,
            Tesla_Exit,
            Tesla_Interior,
            Tesla_Tesla_1,
            Tesla_Tesla_2,
            Tesla_Interior_Blank,
            Camp_Blank,
            Camp_Entrance,
            Camp_Exit,
            Camp_Interior,
            Camp_Interior_Turret,
            Camp_Interior_Blank,
            PowerPlant_Entrance,
            PowerPlant_Exit,
            PowerPlant_Interior,
            PowerPlant_Interior_NoNewTowers,
            PowerPlant_Interior_Blank,
            PowerPlant_Interior_Monster,
            PowerPlant_Blank,
            PowerPlant_Walkways_Start,
            PowerPlant_Walkways_End,
            PowerPlant_Walkways,
            PowerPlant_Walkways_NoPlatform,
        }

        /// <summary>
        /// Numbered from 0 in declaration order like SliceType.
        /// </summary>
        private enum ZoneType {
            Woods = 0,
            Town,
            Tutorial,
            Tesla,
            Clearing,
            Camp,
            PowerPlant,
        }

        /// <summary>
        /// Maps each type to a static factory, passing the coverage and, for most types, the
        /// previous slice's traversability; Prison and most Tutorial factories get only the
        /// coverage.
        /// </summary>
        private Slice sliceTypeToSlice(int coverage, SliceType sliceType, bool[] previousTraversability) {
            switch (sliceType) {
                case SliceType.Graveyard_Grass:
                    return Graveyard.CreateGraves(coverage, previousTraversability);
                case SliceType.Graveyard_Fencing:
                    return Graveyard.CreateGraveFencing(coverage, previousTraversability);
                case SliceType.Graveyard_Blank:
                    return Graveyard.CreateBlank(coverage, previousTraversability, false);
                case SliceType.Graveyard_Blank_Gun:
                    return Graveyard.CreateBlank(coverage, previousTraversability, true);
                case SliceType.Graveyard_MausBorder:
                    return Graveyard.CreateMausBorder(coverage, previousTraversability);
                case SliceType.Graveyard_Mausoleum:
                    return Graveyard.CreateMausoleum(coverage, previousTraversability);
                case SliceType.Woods_Grass:
                    return Woods.CreateWoods(coverage, previousTraversability);
                case SliceType.Woods_Camp:
                    return Woods.CreateCamp(coverage, previousTraversability);
                case SliceType.Woods_Stream:
                    // At coverage 0, the slot StartMap's return value points to, a stream type
                    // becomes a plain woods slice instead.
                    if (coverage == 0) {
                        return Woods.CreateWoods(coverage, previousTraversability);
                    }
                    // Each water slice draws its own random boolean, independent of the rest of
                    // its run.
                    return Water.Create(coverage, UnityEngine.Random.Range(0, 2) == 0, previousTraversability);
                case SliceType.Woods_Poles:
                    return Poles.CreateGrass(coverage, previousTraversability);


                case SliceType.Town_Entrance:
                    return Town.CreateEntrance(coverage, previousTraversability);
                case SliceType.Town_CarsAndBarrels:
                    return Town.CreateCarsAndBarrels(coverage, previousTraversability);
                case SliceType.Town_StreetLights:
                    return Town.CreateStreetLights(coverage, previousTraversability);
                case SliceType.Town_Hydrant:
                    return Town.CreateHydrant(coverage, previousTraversability);
                case SliceType.Town_Park_Swings:
                    return Park.CreateSwings(coverage, previousTraversability);
                case SliceType.Town_Park_Blank:
                    return Park.CreateBlank(coverage, previousTraversability);
                case SliceType.Town_Park_Buffer:
                    return Park.CreateBuffer(coverage, previousTraversability);
                case SliceType.Town_Barrel_Buildings:
                    return Town.CreateBarrelBuildings(coverage, previousTraversability);
                case SliceType.Town_RollingBarrels:
                    return Town.CreateRollingBarrels(coverage, previousTraversability);
                case SliceType.Road_Emergency:
                    // Road slices pick Left or Right with even odds, one draw per slice.
                    return Road.CreateEmergency(coverage, UnityEngine.Random.Range(0, 2) == 0 ? RoadDirection.Left : RoadDirection.Right);
                case SliceType.Road_Regular:
                    return Road.CreateRegular(coverage, UnityEngine.Random.Range(0, 2) == 0 ? RoadDirection.Left : RoadDirection.Right);
                case SliceType.Town_Station_Blank:
                    return Town.CreateBlank(coverage, true, previousTraversability);
                case SliceType.Town_Blank:
                    return Town.CreateBlank(coverage, false, previousTraversability);
                case SliceType.Town_GasStation:
                    return Town.CreateGasStation(coverage, previousTraversability);
                case SliceType.Town_Poles:
                    return Poles.CreateTown(coverage, previousTraversability);


                case SliceType.Prison_Entrance:
                    return Prison.CreateFirst (coverage);
                case SliceType.Prison_Exit:
                    return Prison.CreateLast (coverage);
                case SliceType.Prison_Interior:
                    return Prison.CreateInterior (coverage);
                case SliceType.Prison_Blank:
                    return Prison.CreateBlank (coverage);
                
                case SliceType.Road_Parked:
                    return Road.CreateParked (coverage, UnityEngine.Random.Range(0, 2) == 0 ? RoadDirection.Left : RoadDirection.Right, previousTraversability);
                


                case SliceType.Tutorial_CenterPath:
                    return Tutorial.CreateCenterPath(coverage);
                case SliceType.Tutorial_SecondPath:
                    return Tutorial.CreateSecondPath(coverage);
                case SliceType.Tutorial_SecondPath_Exit:
                    return Tutorial.CreateSecondPathExit(coverage);
                case SliceType.Tutorial_SecondPath_Blockage:
                    return Tutorial.CreateSecondPathBlockage(coverage);
                case SliceType.Tutorial_SecondPath_Zombie:
                    return Tutorial.CreateSecondPathZombie(coverage);
                case SliceType.Tutorial_FirstKink:
                    return Tutorial.CreateFirstKink(coverage);
                case SliceType.Tutorial_FirstKink_Pre:
                    return Tutorial.CreateFirstKinkPre(coverage);
                case SliceType.Tutorial_FirstKink_Post:
                    return Tutorial.CreateFirstKinkPost(coverage);
                case SliceType.Tutorial_SecondKink:
                    return Tutorial.CreateSecondKink(coverage);
                case SliceType.Tutorial_SecondKink_Pre:
                    return Tutorial.CreateSecondKinkPre(coverage);
                case SliceType.Tutorial_SecondKink_Post:
                    return Tutorial.CreateSecondKinkPost(coverage);
                case SliceType.Tutorial_FirstPath:
                    return Tutorial.CreateFirstPath(coverage);
                case SliceType.Tutorial_FirstPath_Pistol:
                    return Tutorial.CreateFirstPathPistol(coverage);
                case SliceType.Tutorial_Blank:
                    return Tutorial.CreateBlank(coverage, previousTraversability);
                case SliceType.Tutorial_Sparse:
                    return Tutorial.CreateSparse(coverage, previousTraversability);
                case SliceType.Tutorial_Sparse_Zombies:
                    return Tutorial.CreateSparseZombies(coverage, previousTraversability);


                case SliceType.Clearing:
                    return Clearing.CreateClearing(coverage, previousTraversability);

                case SliceType.Tesla_Blank:
                    return Tesla.CreateBlank(coverage, previousTraversability);
                case SliceType.Tesla_Entrance:
                    return Tesla.CreateEntrance(coverage, previousTraversability);
                case SliceType.Tesla_Exit:
                    return Tesla.CreateExit(coverage, previousTraversability);
                case SliceType.Tesla_Interior:
                    return Tesla.CreateInterior(coverage, previousTraversability, false);
                case SliceType.Tesla_Interior_Blank:
                    return Tesla.CreateInterior(coverage, previousTraversability, true);
                case SliceType.Tesla_Tesla_1:
                    return Tesla.CreateTeslaCoil(coverage, previousTraversability, true);
                case SliceType.Tesla_Tesla_2:
                    return Tesla.CreateTeslaCoil(coverage, previousTraversability, false);

                case SliceType.Camp_Blank:
                    return Camp.CreateBlank(coverage, previousTraversability);
                case SliceType.Camp_Entrance:
                    return Camp.CreateEntrance(coverage, previousTraversability);
                case SliceType.Camp_Exit:
                    return Camp.CreateExit(coverage, previousTraversability);
                case SliceType.Camp_Interior:
                    return Camp.CreateInterior(coverage, previousTraversability);
                case SliceType.Camp_Interior_Turret:
                    return Camp.CreateInteriorTurret(coverage, previousTraversability);
                case SliceType.Camp_Interior_Blank:
                    return Camp.CreateInteriorBlank(coverage, previousTraversability);

                case SliceType.PowerPlant_Blank:
                    return PowerPlant.CreateBlank(coverage, previousTraversability);
                case SliceType.PowerPlant_Entrance:
                    return PowerPlant.CreateEntrance(coverage, previousTraversability);
                case SliceType.PowerPlant_Exit:
                    return PowerPlant.CreateExit(coverage, previousTraversability);
                case SliceType.PowerPlant_Interior:
                    return PowerPlant.CreateInterior(coverage, previousTraversability, true, false);
                case SliceType.PowerPlant_Interior_Monster:
                    return PowerPlant.CreateInterior(coverage, previousTraversability, false, true);
                case SliceType.PowerPlant_Interior_NoNewTowers:
                    return PowerPlant.CreateInterior(coverage, previousTraversability, false, false);
                case SliceType.PowerPlant_Interior_Blank:
                    return PowerPlant.CreateInteriorBlank(coverage, previousTraversability);
                case SliceType.PowerPlant_Walkways:
                    return PowerPlantPlatforms.CreateWalkways(coverage, previousTraversability, false);
                case SliceType.PowerPlant_Walkways_NoPlatform:
                    return PowerPlantPlatforms.CreateWalkways(coverage, previousTraversability, true);
                case SliceType.PowerPlant_Walkways_Start:
                    return PowerPlant.StartWalkways(coverage, previousTraversability);
                case SliceType.PowerPlant_Walkways_End:
                    return PowerPlant.EndWalkways(coverage, previousTraversability);


                default:
                    // Any type without its own case is built as plain woods.
                    return Woods.CreateWoods(coverage, previousTraversability);

            }
        }
    }
}
