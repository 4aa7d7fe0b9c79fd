/*
 * Fires a fan of projectile prefabs around the aim direction while ammo remains, spends one ammo
 * per attack, and returns true once ammo is used up.
 */
using UnityEngine;

public class ProjectileWeapon : Weapon {
	
	public Object projectileObject;
	public int concurrentShots;
	public float spreadAngle;
	public SoundType shootSoundType;
	
	protected override bool attack(Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction) {
		if(ammo > 0f) {
		
			SoundsManager.PlaySound(shootSoundType, 1f);
			
			for(int i = 0; i < concurrentShots; i++) {
				// Each shot is centred in its share of the spread, so 3 shots over 30 degrees aim
				// at -10, 0 and 10 degrees about the vertical axis.
				Vector3 dir = Quaternion.AngleAxis((i+0.5f)/concurrentShots * spreadAngle - spreadAngle*0.5f,Vector3.up) * direction;
				GameObject projectile = Instantiate (projectileObject, visualOrigin, Quaternion.LookRotation(dir)) as GameObject;
				projectile.GetComponent<Projectile>().Init(shotOrigin, dir, damage, 1f);
			}
		}
		
		return (ammo -= 1f) <= 0f;
		
	}
}
