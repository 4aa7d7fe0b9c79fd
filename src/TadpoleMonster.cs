/*
 * Drives an enemy bound to a slice. Create spawns it from the prefab factory at the slice's
 * surface height and index, and Update calls DoAttack on a randomized cooldown. Each attack moves
 * it along x to a random death index, turns it away from the player and plays the attack
 * animation. Animation events then call Spit, which launches a projectile opposite its facing, and
 * PlayParticles. If its slice becomes null, it destroys itself on the next frame.
 */
using UnityEngine;

public class TadpoleMonster : MonoBehaviour 
{
	public string              hiddenPose;
	public string              attackAnimation;
	public GameObject          spitProjectile;
	public Transform           mouthTransform;
	public AudioClip           spitAudio;
	public AudioClip           surfaceAudio;
	public AudioClip           diveAudio;
	private Slice              slice;
	private float              nextAttack;
	public float               minAttackCooldown;
	public float               maxAttackCooldown;

	public  void PlaySpitAudio()
	{
		if (spitAudio != null) {
			audio.PlayOneShot (spitAudio);
		}
	}

	public  void PlaySurfaceAudio()
	{
		if (surfaceAudio != null) {
			audio.PlayOneShot (surfaceAudio);
		}
	}

	public  void PlayDiveAudio()
	{
		if (diveAudio != null) {
			audio.PlayOneShot (diveAudio);
		}
	}

	static public TadpoleMonster Create (Slice slice)
	{
		GameObject obj = PrefabFactory.Instance.CreateTadpoleMonster();
		TadpoleMonster tp = obj.GetComponent<TadpoleMonster>();
		// Offsets the prefab's own position: y by the slice surface height and z by the slice
		// index.
		tp.transform.position += new Vector3(0.0f, slice.SurfaceHeight(), slice.Index());
		tp.slice = slice;

		return tp;
	}

	void Start() 
	{
		// The first attack comes after a random delay of up to maxAttackCooldown, so monsters
		// created together do not attack in step.
		nextAttack = Time.time + Random.Range(0.0f, maxAttackCooldown);
		animation.Play(hiddenPose);
	}
	
	void Update () 
	{
		if (slice == null)
		{
			Destroy(gameObject);
			return;
		}

		// check attack cooldown
		if (Time.time >= nextAttack)
		{
			nextAttack = Time.time + Random.Range(minAttackCooldown, maxAttackCooldown);
			DoAttack();
		}
	}

	void DoAttack ()
	{
		MainPlayer player = MainPlayer.Instance;

		if (player != null && slice != null)
		{
			int deathIndex = slice.GetRandomDeathIndex ();

			// On -1 this attack is skipped and the monster stays where it is, but Update has
			// already set the next cooldown.
			if (deathIndex != -1)
			{
				transform.position = new Vector3(deathIndex, transform.position.y, transform.position.z);
				// Forward points from the player to the monster in the horizontal plane, so Spit's
				// reversed direction aims at where the player stood when the attack began.
				transform.forward = new Vector3(transform.position.x - player.transform.position.x, 0.0f, transform.position.z - player.transform.position.z).normalized;

				animation.Play (attackAnimation);
			}
		}
	}

	// used for animation events related to attack
	public void Spit ()
	{
		// Reverses the facing set in DoAttack and flattens it, so the shot travels horizontally
		// toward the player.
		Vector3 dir = new Vector3(-transform.forward.x, 0.0f, -transform.forward.z);

		if  (mouthTransform != null && spitProjectile != null)
		{
			GameObject newObj = (GameObject)Object.Instantiate (spitProjectile);

			EnemyProjectile proj = newObj.GetComponent<EnemyProjectile> ();
			proj.Init (mouthTransform.position, dir);

			if (spitAudio != null) {
				audio.PlayOneShot (spitAudio);
			}
		}
	}

	public void PlayParticles ()
	{
		ParticleFix[] particles = GetComponentsInChildren<ParticleFix> ();
		foreach (ParticleFix part in particles) {
			part.Emit(50);
		}
	}
}
