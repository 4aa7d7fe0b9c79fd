using UnityEngine;

// regular cars with no special effects or destruction conditions.
public class RegularCar : Car {

	/// <summary>
	/// The prefab's own position is kept and shifted up to the slice surface and forward to the
	/// slice index on z.
	/// </summary>
	public static Car Create(Slice slice, float speed) {
		GameObject regularCarGO = PrefabFactory.Instance.CreateRegularVehicle_Random();
		RegularCar regularCar = regularCarGO.GetComponent<RegularCar>();
		regularCar.speed = speed;
		regularCar.transform.position += Vector3.up * slice.SurfaceHeight();
		regularCar.transform.position += Vector3.forward * slice.Index();
		return regularCar;
	}

	protected override void Start() {
		base.Start ();
	}
	
	// Update is called once per frame
	protected override void Update () {
		// While paused, base.Update is skipped, so the car does not move.
		if(GameData.gameState == GameState.PAUSED) return;
		
		base.Update ();
	}
}
