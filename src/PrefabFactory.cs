/*
 * Instantiates the game's prefabs on request. One instance is found lazily in the scene and cached
 * in a static field, and Awake keeps it across scene loads, so callers reach it through Instance.
 * Indexed creators check the index against their array and log and return null when it is out of
 * range. Each _Random variant draws a uniform index and passes it to its indexed creator. The
 * other creators instantiate a single prefab field directly.
 */
using UnityEngine;

public class PrefabFactory : MonoBehaviour
{
	// Slots in slicePrefabs that no other slice kind uses.
	public enum SliceType { GRAVEYARD = 0, GRAVEYARD_FENCING = 1 }
	
	private static PrefabFactory _instance;
	
	/// <summary>
	/// Searches only while the cache is null, so the object found stays cached. If none exists,
	/// Instance returns null and the search repeats on the next access.
	/// </summary>
	public static PrefabFactory Instance { 
		get {
  			if(_instance == null){
   				_instance = FindObjectOfType(typeof(PrefabFactory)) as PrefabFactory;
			}
			return _instance;
		}
    }
	
	/// <summary>
	/// Indexed by slice kind through CreateSlice; the power-plant slices, for example, request slot
	/// 26.
	/// </summary>
	public Object[] slicePrefabs;
	
	public Object[] burningCarPrefabs;
	public Object[] flippedCarPrefabs;
	
	public Object[] gasStationPrefabs;

	public Object flameEmitterPrefab;
	public Object barrelEmitterPrefab;
	
	public Object[] buildingPrefabs;
	
	public Object mausoleumPrefab;
	public Object swingPrefab;
	public Object fountainPrefab;
	
	public Object[] polePrefabs;
	
	public Object[] emergencyVehiclePrefabs;
	public Object[] regularVehiclePrefabs;
	
	public Object[] logPrefabs;
		
	public Object[] pickupPrefabs;
	public Object[] weaponPickupPrefabs;
	
	public Object zombiePrefab;
	public Object gunnerPrefab;
	public Object grenadierPrefab;
	
	public Object zombieScoreTagPrefab;
	public Object lineFaderPrefab;
	public Object lightningEffectPrefab;
	public Object zombieShockPrefab;
	public Object teslaCoilPrefab;
	public Object glowEffectPrefab;
	public Object groundShockEffectPrefab;
	public Object grenadePrefab;
	
	public Object nuclearMonsterPrefab;
	public Object tadpoleMonsterPrefab;
	
	public GameObject CreateSlice(int ind) {
		// Negative or too-large indexes log and return null instead of throwing, so a caller that
		// uses the result directly fails on null.
		if(ind < 0 || ind >= slicePrefabs.Length){
			Debug.Log("PrefabFactory: CreateSlice: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(slicePrefabs[ind]);
	}
	
	public GameObject CreateBurningCar_Random() {
		// The integer Random.Range excludes its upper bound, so every slot can be drawn. With an
		// empty array it returns 0, which the bounds check turns into a logged null.
		return CreateBurningCar(Random.Range(0, burningCarPrefabs.Length));
	}
	
	public GameObject CreateBurningCar(int ind) {
		if(ind < 0 || ind >= burningCarPrefabs.Length){
			Debug.Log("PrefabFactory: CreateBurningCar: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate (burningCarPrefabs[ind]);
	}
	
	public GameObject CreateFlippedCar_Random() {
		return CreateFlippedCar(Random.Range(0, flippedCarPrefabs.Length));
	}
	
	public GameObject CreateFlippedCar(int ind) {
		if(ind < 0 || ind >= flippedCarPrefabs.Length){
			Debug.Log("PrefabFactory: CreateFlippedCar: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate (flippedCarPrefabs[ind]);
	}
	
	public GameObject CreateGasStation(int ind) {
		if(ind < 0 || ind >= gasStationPrefabs.Length){
			Debug.Log("PrefabFactory: CreateGasStation: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(gasStationPrefabs[ind]);
	}
	
	/// <summary>
	/// Single-prefab creators do no checks and cast the result straight to GameObject, so the field
	/// must hold a GameObject prefab or the cast throws.
	/// </summary>
	public GameObject CreateFlameEmitter()	{
		return (GameObject)Instantiate (flameEmitterPrefab);
	}
	
	public GameObject CreateBarrelEmitter()	{
		return (GameObject)Instantiate (barrelEmitterPrefab);
	}
	
	public GameObject CreateBuilding(int ind) {
		if(ind < 0 || ind >= buildingPrefabs.Length){
			Debug.Log("PrefabFactory: CreateBuilding: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate (buildingPrefabs[ind]);
	}
	
	public GameObject CreateMausoleum() {
		return (GameObject)Instantiate(mausoleumPrefab);
	}
	
	public GameObject CreateSwing() {
		return (GameObject)Instantiate(swingPrefab);
	}
	
	public GameObject CreateFountain() {
		return (GameObject)Instantiate(fountainPrefab);
	}
	
	public GameObject CreatePole(int ind) {
		if(ind < 0 || ind >= polePrefabs.Length){
			Debug.Log("PrefabFactory: CreatePole: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(polePrefabs[ind]);
	}
	
	public GameObject CreateEmergencyVehicle_Random() {
		return CreateEmergencyVehicle(Random.Range(0, emergencyVehiclePrefabs.Length));
	}
	
	public GameObject CreateEmergencyVehicle(int ind) {
		if(ind < 0 || ind >= emergencyVehiclePrefabs.Length){
			Debug.Log("PrefabFactory: CreateEmergencyVehicle: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(emergencyVehiclePrefabs[ind]);
	}
	
	public GameObject CreateRegularVehicle_Random() {
		return CreateRegularVehicle(Random.Range(0, regularVehiclePrefabs.Length));
	}
	
	public GameObject CreateRegularVehicle(int ind) {
		if(ind < 0 || ind >= regularVehiclePrefabs.Length){
			Debug.Log("PrefabFactory: CreateRegularVehicle: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(regularVehiclePrefabs[ind]);
	}
	
	
	public GameObject CreateLog(int ind) {
		if(ind < 0 || ind >= logPrefabs.Length){
			Debug.Log("PrefabFactory: CreateLog: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(logPrefabs[ind]);
	}
	
	public GameObject CreatePickup_Random() {
		return CreatePickup(Random.Range(0, pickupPrefabs.Length));
	}
	
	public GameObject CreatePickup_Random_NoCoin() {
		// Starts at 1, so slot 0 is never drawn. With only one pickup prefab, Range(1, 1) gives 1,
		// which fails the bounds check and returns null.
		return CreatePickup(Random.Range(1, pickupPrefabs.Length));
	}
	
	public GameObject CreatePickup(int ind) {
		if(ind < 0 || ind >= pickupPrefabs.Length){
			Debug.Log("PrefabFactory: CreatePickup: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(pickupPrefabs[ind]);
	}
	
	public GameObject CreateWeaponPickup_Random() {
		return CreateWeaponPickup(Random.Range(0, weaponPickupPrefabs.Length));
	}
	
	public GameObject CreateWeaponPickup(int ind) {
		if(ind < 0 || ind >= weaponPickupPrefabs.Length){
			Debug.Log("PrefabFactory: CreateWeaponPickup: Tried to create a non-existent prefab!");
			return null;
		}
		
		return (GameObject)Instantiate(weaponPickupPrefabs[ind]);
	}
	
	public GameObject CreateZombie()	{
		return (GameObject)Instantiate (zombiePrefab);
	}
	
	public GameObject CreateGunner() {
		return (GameObject)Instantiate (gunnerPrefab);
	}
	
	public GameObject CreateGrenadier()	{
		return (GameObject)Instantiate (grenadierPrefab);
	}
	
	public GameObject CreateZombieScoreTag()	{
		return (GameObject)Instantiate (zombieScoreTagPrefab);
	}
	
	public GameObject CreateLineFader() {
		return (GameObject)Instantiate (lineFaderPrefab);
	}
	
	public GameObject CreateLightningEffect()	{
		return (GameObject)Instantiate (lightningEffectPrefab);
	}
	
	public GameObject CreateZombieShockEffect()	{
		return (GameObject)Instantiate (zombieShockPrefab);	
	}
	
	public GameObject CreateTeslaCoil()	{
		return (GameObject)Instantiate (teslaCoilPrefab);	
	}
	
	public GameObject CreateGlowEffect()	{
		return (GameObject)Instantiate (glowEffectPrefab);	
	}
	
	public GameObject CreateGroundShockEffect()	{
		return (GameObject)Instantiate (groundShockEffectPrefab);	
	}
	
	public GameObject CreateGrenade()	{
		return (GameObject)Instantiate (grenadePrefab);	
	}
	
	
	/// <summary>
	/// NuclearMonster.Create calls this, then positions the result and registers it with its slice.
	/// </summary>
	public GameObject CreateNuclearMonster()	{
		return (GameObject)Instantiate (nuclearMonsterPrefab);
	}
	
	public GameObject CreateTadpoleMonster()	{
		return (GameObject)Instantiate (tadpoleMonsterPrefab);
	}
	
	/// <summary>
	/// Keeps the factory alive across scene loads, so the cached instance stays valid after a level
	/// change.
	/// </summary>
	void Awake()
    {
		DontDestroyOnLoad(gameObject);
    }
	
	void Update()
	{
	}
}
