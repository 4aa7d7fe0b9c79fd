using UnityEngine;

/// <summary>
/// The scene, built in code: what the Unity scene file and the prefab assets held. Every
/// prefab is a blank placeholder (no art) carrying only the components and inspector values
/// the scripts read; prefabs sit under an inactive holder, so they get no messages until
/// Instantiate copies them into the scene. Each part of the game fills its own prefabs and
/// objects in its own file.
/// </summary>
public static partial class Scene
{
	public static GameObject prefabs;
	
	// Prefabs one part makes and another part's prefabs hold.
	public static GameObject campWallLaserPrefab;
	public static GameObject turretPrefab;
	
	public static void Load() {
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		
		// The save data and the score service come first: the map and the rows read them.
		new GameObject("GameData").AddComponent<GameData>();
		new GameObject("GameServiceManager").AddComponent<GameServiceManager>();
		PrefabFactory pf = new GameObject("PrefabFactory").AddComponent<PrefabFactory>();
		
		BuildEffectPrefabs(pf);
		BuildEnemyPrefabs(pf);
		BuildPlayerPrefabs(pf);
		BuildMenuPrefabs(pf);
		BuildLevelPrefabs(pf);
		
		PlaceEffects();
		MapGenerator mapGenerator = new GameObject("MapGenerator").AddComponent<MapGenerator>();
		mapGenerator.forceTutorial = false;
		PlacePlayer();
		// The controller starts the map in its Start, after GameData's Start has loaded the save.
		new GameObject("GameController").AddComponent<GameController>();
		PlaceCamera();
		PlaceMenus();
	}
	
	/// <summary>
	/// An orthographic camera looking down on the board from behind the player's row.
	/// </summary>
	static void PlaceCamera() {
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(4.5f, 10f, -6f);
		cam.transform.rotation = Quaternion.Euler(55f, 0f, 0f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		cam.AddComponent<GameCamera>();
		CameraFollow follow = cam.AddComponent<CameraFollow>();
		follow.offset = new Vector3(0f, 10f, -6f);
		follow.followSpeed = 3f;
	}
	
	static partial void BuildLevelPrefabs(PrefabFactory pf);
	static partial void BuildEnemyPrefabs(PrefabFactory pf);
	static partial void BuildPlayerPrefabs(PrefabFactory pf);
	static partial void BuildEffectPrefabs(PrefabFactory pf);
	static partial void BuildMenuPrefabs(PrefabFactory pf);
	static partial void PlaceEffects();
	static partial void PlacePlayer();
	static partial void PlaceMenus();
	
	/// <summary>A blank prefab under the inactive holder.</summary>
	public static GameObject Prefab(string name) {
		GameObject go = new GameObject(name);
		go.transform.parent = prefabs.transform;
		return go;
	}
	
	public static GameObject Child(GameObject parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
	
	/// <summary>A named clip of the given length, added to anim.</summary>
	public static AnimationClip AnimClip(Animation anim, string name, float length) {
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		anim.AddClip(clip, name);
		return clip;
	}
	
	/// <summary>A blank sound of the given name.</summary>
	public static AudioClip Clip(string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}
	
	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
}
