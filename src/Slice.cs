using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the board at z = index, ten columns wide. Per column it keeps walkability (nothing
/// stands there), traversability (the player can reach it from the row before) and death (the
/// column kills). The factories of the subclasses fill a row through the helpers here: obstacles,
/// fences, scenery outside the row, enemies and pickups.
/// </summary>
public class Slice : MonoBehaviour
{
	/// <summary>
	/// Slots of PrefabFactory.slicePrefabs. The slots the factories name by number and the two of
	/// PrefabFactory.SliceType are left out, so no two slice kinds share one.
	/// </summary>
	public enum SliceType
	{
		Woods = 3,
		WoodsCamp = 4,
		Water = 6,
		TOWN = 7,
		TOWN_HYDRANT = 8,
		TOWN_LIGHTPOST = 9,
		TOWN_DOOR = 13,
		TOWN_STATION_BLANK = 14,
		TOWN_BLANK = 15,
		Tutorial = 18,
		TESLA = 21,
		TESLA_INTERIOR = 22
	}
	
	private const int numColumns = 10;
	// Exterior scenery reaches this many cells out from each side of the row.
	private const int exteriorDepth = 3;
	// One row in this many gets a pickup when it is populated.
	private const int pickupOdds = 4;
	
	// Prefab lists of each slice prefab. Obstacles are drawn by weight, a unique one at most once a
	// row; fences, specials and exteriors are picked by type, -1 meaning any.
	public ProbabilisticPrefab[] obstaclePrefabs;
	public Object[] fencePrefabs;
	public Object[] specialPrefabs;
	public Object[] exteriorPrefabs;
	
	// Parts whose material alternates row by row, taken from alternateMaterials by index parity.
	public Transform[] alternateMaterialParts;
	public Material[] alternateMaterials;
	
	public bool[] walkability;
	public bool[] traversability;
	public bool[] death;
	
	protected int index;
	
	private bool[] claimed;
	private bool[] previousPath = new bool[0];
	private List<Enemy> enemies = new List<Enemy>();
	private bool[] uniqueUsed;
	
	/// <summary>
	/// The factories read the arrays right after Instantiate, so they are made here: every column
	/// walkable, none traversable, none deadly, none claimed.
	/// </summary>
	void Awake() {
		walkability = new bool[numColumns];
		traversability = new bool[numColumns];
		death = new bool[numColumns];
		claimed = new bool[numColumns];
		for (int i = 0; i < numColumns; i++) {
			walkability[i] = true;
		}
	}
	
	/// <summary>
	/// The enemies still on this row leave with it.
	/// </summary>
	void OnDestroy() {
		foreach (Enemy e in enemies) {
			if (e != null) {
				Destroy(e.gameObject);
			}
		}
	}
	
	public int Index() {
		return index;
	}
	
	/// <summary>
	/// The height of the walking surface, where everything placed on the row stands.
	/// </summary>
	public float SurfaceHeight() {
		return transform.position.y;
	}
	
	/// <summary>
	/// Even and odd rows take alternate materials, so neighbouring rows can be told apart; a
	/// negative index alternates the same way.
	/// </summary>
	public virtual void Color() {
		if (alternateMaterials == null || alternateMaterials.Length == 0) {
			return;
		}
		Material mat = alternateMaterials[Mathf.Abs(index) % alternateMaterials.Length];
		foreach (Transform tr in alternateMaterialParts) {
			tr.renderer.material = mat;
		}
	}
	
	public bool[] Traversability() {
		return traversability;
	}
	
	#region Traversability
	/// <summary>
	/// Starts this row's path from one column picked at random among those traversable in the
	/// previous row (none when none was), so the rest of the row is left for obstacles until
	/// ComputeTraversability widens the path. An empty array (the first row of a run) leaves the
	/// row as it is.
	/// </summary>
	protected void SetTraversability(bool[] previousTraversability) {
		previousPath = previousTraversability;
		if (previousTraversability.Length == 0) {
			return;
		}
		List<int> open = new List<int>();
		for (int i = 0; i < traversability.Length && i < previousTraversability.Length; i++) {
			if (previousTraversability[i]) {
				open.Add(i);
			}
		}
		int from = open.Count > 0 ? open[Random.Range(0, open.Count)] : -1;
		for (int i = 0; i < traversability.Length; i++) {
			traversability[i] = i == from;
		}
	}
	
	protected void SetFullyTraversable() {
		for (int i = 0; i < traversability.Length; i++) {
			traversability[i] = true;
		}
	}
	
	/// <summary>
	/// A column stays or becomes traversable when it can be stood on (walkable and not deadly) and
	/// is joined, through such columns of this row, to a column that was traversable. Example:
	/// walkable T T F T T with only column 4 traversable gives F F F T T. When no traversable
	/// column can be stood on (a wall or the coil took the one the path started on), the path
	/// starts from the previous row's traversable columns that can be.
	/// </summary>
	protected void ComputeTraversability() {
		bool[] reached = new bool[traversability.Length];
		bool[] seeds = traversability;
		bool standing = false;
		for (int i = 0; i < seeds.Length; i++) {
			standing |= seeds[i] && canStand(i);
		}
		if (!standing && previousPath.Length == seeds.Length) {
			seeds = previousPath;
		}
		for (int i = 0; i < traversability.Length; i++) {
			if (!seeds[i] || !canStand(i)) {
				continue;
			}
			for (int l = i; l >= 0 && canStand(l); l--) {
				reached[l] = true;
			}
			for (int r = i; r < reached.Length && canStand(r); r++) {
				reached[r] = true;
			}
		}
		for (int i = 0; i < traversability.Length; i++) {
			traversability[i] = reached[i];
		}
	}
	
	protected void SetWalkability(int x, bool walkable) {
		walkability[x] = walkable;
	}
	
	private bool canStand(int x) {
		return walkability[x] && !death[x];
	}
	
	/// <summary>
	/// Free for an occupant: on the row, can be stood on, and not claimed.
	/// </summary>
	public bool IsFree(int x) {
		return x >= 0 && x < walkability.Length && canStand(x) && !claimed[x];
	}
	#endregion
	
	#region Obstacles
	/// <summary>
	/// Places up to n obstacles on walkable columns off the traversable path, stopping early when
	/// no such column (or no usable obstacle) is left. The flags turn each one a random quarter
	/// turn and mirror it at random.
	/// </summary>
	protected void makeInterior(int n, bool randomRotation = false, bool randomMirror = false) {
		List<int> free = new List<int>();
		for (int i = 0; i < walkability.Length; i++) {
			if (walkability[i] && !traversability[i]) {
				free.Add(i);
			}
		}
		for (int k = 0; k < n && free.Count > 0; k++) {
			int type = pickObstacle();
			if (type == -1) {
				return;
			}
			int x = free[Random.Range(0, free.Count)];
			free.Remove(x);
			placeObject(obstaclePrefabs[type].prefab, x, randomRotation ? Random.Range(0, 4) : 0, randomMirror && Random.Range(0, 2) == 0);
			walkability[x] = false;
		}
	}
	
	protected void createObstacle(int x) {
		createObstacle(x, -1, 0, GoalType.NONE);
	}
	
	/// <summary>
	/// An obstacle of the given type (-1 draws one by weight) on column x, turned rot quarter turns.
	/// No goal kind but NONE (-1) exists, so goal only matches the callers' form.
	/// </summary>
	protected void createObstacle(int x, int type, int rot, int goal) {
		if (type < 0) {
			type = pickObstacle();
		}
		placeObject(obstaclePrefabs[type].prefab, x, rot, false);
		walkability[x] = false;
	}
	
	protected void createObstacle(int x, int type, int rot, GoalType goal) {
		createObstacle(x, type, rot, (int)goal);
	}
	
	/// <summary>
	/// A fence piece of the given type (-1 any) on column x. A fenced column can neither be stood
	/// on nor crossed.
	/// </summary>
	protected void createFenceObstacle(int x, int type = 0, int rot = 0) {
		placeObject(pick(fencePrefabs, type), x, rot, false);
		walkability[x] = false;
		traversability[x] = false;
	}
	
	protected GameObject createSpecialObstacle(int x, int type, bool mirror, bool keepWalkability) {
		return createSpecialObstacle(x, type, 0, mirror, keepWalkability);
	}
	
	/// <summary>
	/// The special prefab of the given type on column x, turned and mirrored as asked. It blocks its
	/// column unless the caller keeps the walkability to set it itself.
	/// </summary>
	protected GameObject createSpecialObstacle(int x, int type, int rot, bool mirror, bool keepWalkability) {
		GameObject go = placeObject(pick(specialPrefabs, type), x, rot, mirror);
		if (!keepWalkability) {
			walkability[x] = false;
		}
		return go;
	}
	
	/// <summary>
	/// The special prefab of the given type on any free column, on the path or off it; nothing
	/// when no column is free.
	/// </summary>
	protected void createSpecialObstacleAnywhere(int type) {
		int x = GetFreeIndex();
		if (x != -1) {
			createSpecialObstacle(x, type, false, false);
		}
	}
	
	/// <summary>
	/// Interior only walls the row in, just outside it (x = -1 and x = 10) on the sides asked.
	/// Entrance and Exit also fence every column the mask allows (no mask: every column not
	/// traversable), the exit's pieces turned round. The typed gates fence every column but their
	/// gate columns, which stay open and become traversable. mirrorRight mirrors the right-hand
	/// pieces, for walls with a face.
	/// </summary>
	protected void makeFencing(FencingType type, bool mirrorRight, bool[] mask = null, bool left = true, bool right = true) {
		switch (type) {
		case FencingType.Interior:
			break;
		case FencingType.Entrance:
		case FencingType.Exit:
			for (int i = 0; i < walkability.Length; i++) {
				if (mask != null ? mask[i] : !traversability[i]) {
					createFenceObstacle(i, 0, type == FencingType.Exit ? 2 : 0);
				}
			}
			break;
		default:
			int[] gates = gateColumns(type);
			for (int i = 0; i < walkability.Length; i++) {
				if (System.Array.IndexOf(gates, i) >= 0) {
					traversability[i] = true;
				}
				else {
					createFenceObstacle(i, 0, type == FencingType.ExitIndex3 || type == FencingType.ExitIndex4 || type == FencingType.DoubleExit ? 2 : 0);
				}
			}
			break;
		}
		if (left) {
			placeObject(fencePrefabs[0], -1, 1, false);
		}
		if (right) {
			placeObject(fencePrefabs[0], walkability.Length, 1, mirrorRight);
		}
	}
	
	private static int[] gateColumns(FencingType type) {
		switch (type) {
		case FencingType.EntranceLeft:
			return new int[] {1, 2};
		case FencingType.EntranceIsland:
			// Two gates round an island of fence in the middle.
			return new int[] {3, 6};
		case FencingType.ExitIndex3:
			return new int[] {3};
		case FencingType.ExitIndex4:
			return new int[] {4};
		default:
			// DoubleEntrance and DoubleExit: the door pairs of the coil building.
			return new int[] {2, 3, 6, 7};
		}
	}
	
	/// <summary>
	/// Scenery beside the row on the sides asked. A uniform row (paved, walled) gets one band piece
	/// per side, the right one mirrored; otherwise each cell out to exteriorDepth gets a random
	/// piece half the time, or always when dense.
	/// </summary>
	protected void makeExterior(bool uniform, bool left = true, bool right = true, bool dense = false) {
		if (exteriorPrefabs == null || exteriorPrefabs.Length == 0) {
			return;
		}
		if (uniform) {
			if (left) {
				placeObject(exteriorPrefabs[0], -1, 0, false);
			}
			if (right) {
				placeObject(exteriorPrefabs[0], walkability.Length, 0, true);
			}
			return;
		}
		for (int d = 1; d <= exteriorDepth; d++) {
			if (left && (dense || Random.Range(0, 2) == 0)) {
				placeObject(pick(exteriorPrefabs, -1), -d, Random.Range(0, 4), false);
			}
			if (right && (dense || Random.Range(0, 2) == 0)) {
				placeObject(pick(exteriorPrefabs, -1), walkability.Length - 1 + d, Random.Range(0, 4), false);
			}
		}
	}
	
	/// <summary>
	/// Draws an obstacle type by weight, leaving out unique ones this row already has; -1 when none
	/// is left.
	/// </summary>
	private int pickObstacle() {
		if (uniqueUsed == null) {
			uniqueUsed = new bool[obstaclePrefabs.Length];
		}
		List<int> choices = new List<int>();
		List<int> weights = new List<int>();
		for (int i = 0; i < obstaclePrefabs.Length; i++) {
			if (!uniqueUsed[i]) {
				choices.Add(i);
				weights.Add(obstaclePrefabs[i].weight);
			}
		}
		if (choices.Count == 0) {
			return -1;
		}
		int type = Probability.GetWeightedChoice(choices.ToArray(), weights.ToArray());
		if (obstaclePrefabs[type].unique) {
			uniqueUsed[type] = true;
		}
		return type;
	}
	
	private static Object pick(Object[] list, int type) {
		return list[type < 0 ? Random.Range(0, list.Length) : type];
	}
	
	/// <summary>
	/// A copy of prefab standing on column x of this row, under the row, turned rot quarter turns
	/// about the vertical and mirrored across x when asked.
	/// </summary>
	private GameObject placeObject(Object prefab, int x, int rot, bool mirror) {
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.position += new Vector3(x, SurfaceHeight(), index);
		go.transform.Rotate(0, 90 * rot, 0);
		if (mirror) {
			Vector3 scale = go.transform.localScale;
			scale.x = -scale.x;
			go.transform.localScale = scale;
		}
		go.transform.parent = transform;
		return go;
	}
	#endregion
	
	#region Occupants
	/// <summary>
	/// Between minZombies and maxZombies zombies on free columns, then a pickup on one row in
	/// pickupOdds, or always a weapon when forceWeapon. pickupPos -1 puts the pickup on any free
	/// column.
	/// </summary>
	protected virtual void Populate(int minZombies, int maxZombies, bool forceWeapon = false, int pickupPos = -1) {
		makeZombies(Random.Range(minZombies, maxZombies + 1));
		if (forceWeapon || Random.Range(0, pickupOdds) == 0) {
			addPickup(forceWeapon, pickupPos);
		}
	}
	
	protected void makeZombies(int n) {
		for (int k = 0; k < n; k++) {
			int x = GetFreeIndex();
			if (x == -1) {
				return;
			}
			AddZombie(x);
		}
	}
	
	/// <summary>
	/// A zombie on column x, or null when the column is not free.
	/// </summary>
	protected Enemy AddZombie(int x) {
		if (!IsFree(x)) {
			return null;
		}
		return Zombie.Create(this, x);
	}
	
	/// <summary>
	/// A weapon when forceWeapon, else a random pickup, on column x (-1: any free column).
	/// </summary>
	protected void addPickup(bool forceWeapon, int x = -1) {
		if (x == -1) {
			x = GetFreeIndex();
		}
		if (!IsFree(x)) {
			return;
		}
		placePickup(forceWeapon ? Pickup.CreateWeapon() : Pickup.CreateRandom(), x);
	}
	
	protected void AddCoin(int x) {
		placePickup(Pickup.CreateCoin(), x);
	}
	
	private void placePickup(Pickup p, int x) {
		p.transform.position += new Vector3(x, SurfaceHeight(), index);
		p.transform.parent = transform;
		p.ClaimColumn(this, x);
	}
	
	/// <summary>
	/// One score zombie with its score tag per top score, each on a free column, while any is
	/// left.
	/// </summary>
	protected void AddScoreZombies(List<GameServiceManager.TopScore> scores) {
		foreach (GameServiceManager.TopScore ts in scores) {
			int x = GetFreeIndex();
			if (x == -1) {
				return;
			}
			Zombie z = Zombie.CreateScoreZombie(this, x, ts) as Zombie;
			if (z != null) {
				ZombieScoreTag.Create(z, ts);
			}
		}
	}
	
	public void AddEnemy(Enemy e) {
		enemies.Add(e);
	}
	
	public void RemoveEnemy(Enemy e) {
		enemies.Remove(e);
	}
	
	/// <summary>
	/// Marks column x taken, so no other occupant is put there.
	/// </summary>
	public void Claim(int x) {
		claimed[x] = true;
	}
	
	public void Unclaim(int x) {
		claimed[x] = false;
	}
	
	/// <summary>
	/// A random free column, or -1 when none is.
	/// </summary>
	protected int GetFreeIndex() {
		List<int> free = new List<int>();
		for (int i = 0; i < walkability.Length; i++) {
			if (IsFree(i)) {
				free.Add(i);
			}
		}
		return free.Count > 0 ? free[Random.Range(0, free.Count)] : -1;
	}
	
	/// <summary>
	/// A span of up to maxWidth free columns off the path, inside a run picked at random; a run
	/// wider than maxWidth gives a span at a random place in it. startIndex is -1 when there is no
	/// such column.
	/// </summary>
	protected IndexSpan GetFreeIndexSpan(int maxWidth) {
		List<IndexSpan> runs = new List<IndexSpan>();
		for (int i = 0; i < walkability.Length; i++) {
			if (!IsFree(i) || traversability[i]) {
				continue;
			}
			if (runs.Count > 0 && runs[runs.Count - 1].startIndex + runs[runs.Count - 1].width == i) {
				runs[runs.Count - 1].width++;
			}
			else {
				runs.Add(new IndexSpan(i, 1));
			}
		}
		if (runs.Count == 0) {
			return new IndexSpan(-1, 0);
		}
		IndexSpan run = runs[Random.Range(0, runs.Count)];
		int width = Mathf.Min(run.width, maxWidth);
		return new IndexSpan(run.startIndex + Random.Range(0, run.width - width + 1), width);
	}
	
	/// <summary>
	/// A random deadly column, or -1 when the row has none.
	/// </summary>
	public int GetRandomDeathIndex() {
		List<int> deadly = new List<int>();
		for (int i = 0; i < death.Length; i++) {
			if (death[i]) {
				deadly.Add(i);
			}
		}
		return deadly.Count > 0 ? deadly[Random.Range(0, deadly.Count)] : -1;
	}
	#endregion
}
