using UnityEngine;

/// <summary>
/// The zombie that Zombie.Create places half the time, and every score zombie. It loses its arms
/// like any zombie, and hunts once the player is within ActivationRange rows; it has its own
/// Create so Gunner.Create never reaches Zombie.Create.
/// </summary>
public class Gunner : Zombie
{
	public static Gunner Create(Slice slice, int x) {
		GameObject prefab = PrefabFactory.Instance.CreateGunner();
		
		Gunner gunner = prefab.GetComponent<Gunner>();
		
		gunner.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		gunner.groundPosition = gunner.transform.position;
		gunner.groundTarget = gunner.groundPosition;
		
		gunner.slice = slice;
		gunner.targetSlice = slice;
		slice.AddEnemy(gunner);
		slice.Claim(x);
		gunner.curClaim = x;
		
		return gunner;
	}
	
	/// <summary>No step while the player is more than ActivationRange rows away.</summary>
	protected override Vector3 ChooseDirection() {
		if (Mathf.Abs(player.SliceIndex() - slice.Index()) > ActivationRange()) {
			return Vector3.zero;
		}
		return base.ChooseDirection();
	}
}
