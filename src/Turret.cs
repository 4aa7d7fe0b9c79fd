/*
 * Runs a pop-up turret that alternates between straight and diagonal firing cycles. Start reads
 * the two clip lengths, shrinks firePeriod to the idle gap left after a full cycle, and starts the
 * loop with a random delay and direction. Each cycle raises the top, becomes vulnerable halfway
 * up, fires from every emitter, lowers the top, becomes invulnerable halfway down, then schedules
 * the next cycle in the other direction. Reaching zero health explodes it once and removes the
 * top, which ends the loop on the next cycle.
 */
using UnityEngine;
using System.Collections;

public class Turret : MonoBehaviour 
{
    public string          straightAnimation;
    public string          diagonalAnimation;
    public int             health = 4;
    public float           firePeriod = 3.0f;
    public float           waitBeforeFire = 0.5f;
    public float           waitAfterFire = 0.5f;
    public Transform[]     emitters;
    public GameObject      turretTop;
    public GameObject      explosionEffect;
    public GameObject      projectile;
    public AudioClip       upSound;
    public AudioClip       downSound;
    public AudioClip       fireSound;
    
    private bool           isDead;
    private bool           isVulnerable;
    private float          straightAnimationLength;
    private float          diagonalAnimationLength;
    
    /// <summary>
    /// Returns true only for the hit that brings health to zero or below, which TurretTop uses to
    /// record a kill.
    /// </summary>
    public bool Damage (int damage)
    {
        // Hits while dead or lowered are ignored and report no kill.
        if (isDead || !isVulnerable)
            return false;
            
        health -= damage;
        if (health <= 0)
        {
            Explode();
            return true;
        }
        return false;
    }
    
    private void Explode ()
    {
        if (isDead)
            return;
            
        isDead = true;
        
        // spawn explosion effect
        if (explosionEffect != null)
            Instantiate(explosionEffect, transform.position, transform.rotation);
        
        // delete turret top
        if (turretTop != null)
            Destroy(turretTop);
    }
    
    /// <summary>
    /// Each call starts a new coroutine after the previous one finishes, which is how the cycle
    /// repeats without an explicit loop.
    /// </summary>
    private void FireLoop (float waitTime, bool diagonal)
    {
        StartCoroutine(WaitThenPerform(waitTime, diagonal));
    }
    
    private IEnumerator WaitThenPerform (float waitTime, bool diagonal)
    {
        // Once the turret is dead and its top destroyed, the coroutine chain stops here.
        if (isDead && turretTop == null)
            yield break;
            
        // put a wait in the loop
        yield return new WaitForSeconds(waitTime);
        
        // only fire while the game is running
        if (GameData.gameState == GameState.RUN)
        {
            string anim = diagonal ? diagonalAnimation : straightAnimation;
            
            // The indexer gives null for a missing clip name; the turret then keeps the same
            // timing without animating.
            AnimationState state = animation[anim];
            if (state != null)
            {
                state.speed = 1.0f;
                state.time = 0.0f;
                animation.Play(anim);
            }
            
            // play sound        
            if (upSound != null && turretTop != null)
                audio.PlayOneShot(upSound);
            
            // wait half an animation length, then fire!
            float halfWait = (diagonal ? diagonalAnimationLength : straightAnimationLength) / 2.0f;
            // Splits the clip into halves: with a 1 s clip, the turret becomes vulnerable 0.5 s
            // after rising starts and fires after another 0.5 s plus waitBeforeFire.
            yield return new WaitForSeconds(halfWait);
            
            isVulnerable = true;
            yield return new WaitForSeconds(halfWait + waitBeforeFire);
            Fire(diagonal);
            
            yield return new WaitForSeconds(waitAfterFire);
            
            if (state != null)
            {
                // Playing the same clip backwards from its end lowers the top.
                state.speed = -1.0f;
                state.time = state.length;
                animation.Play(anim);
            }
            
            // play sound        
            if (downSound != null && turretTop != null)
                audio.PlayOneShot(downSound);
                
            // wait half an animation length, then loop
            yield return new WaitForSeconds(halfWait);
            // The vulnerable window runs from the middle of the raise to the middle of the
            // lowering.
            isVulnerable = false;
            yield return new WaitForSeconds(halfWait);
        }
        // Also runs when the game is not in RUN, so the turret keeps polling every firePeriod and
        // flips direction each time.
        FireLoop (firePeriod, !diagonal);
    }
    
    private void Fire (bool diagonal)
    {
        // no projectile!!
        if (isDead || turretTop == null || projectile == null || GameData.gameState != GameState.RUN)
            return;
            
        for (int i = 0; i < emitters.Length; i++)
        {
            // create the enemy projectile
            GameObject newObj = (GameObject)Instantiate (projectile);
            
            // attach it to the emitter
            EnemyProjectile newScript = newObj.GetComponent<EnemyProjectile>();
            // Each emitter's position and forward give one projectile's spawn point and heading.
            newScript.Init (emitters[i].position, emitters[i].forward);
        }
        
        // play fire sound
        if (fireSound != null)
            audio.PlayOneShot(fireSound);
    }

    /// <summary>
    /// Example: with firePeriod 3, a 1 s longest clip and both waits at 0.5, the idle gap becomes 3
    /// - 1 - 0.5 - 0.5 = 1 s, clamped at 0, so a cycle plus its gap lasts about the configured
    /// period. The first cycle starts after a random 0 to 1 s delay.
    /// </summary>
    void Start()
    {
        // get the animation lengths
        AnimationClip clip = animation.GetClip(straightAnimation);
        // A missing clip leaves its length at 0, which gives zero half-waits for that direction.
        if (clip != null)
            straightAnimationLength = clip.length;

        clip = animation.GetClip(diagonalAnimation);
        if (clip != null)
            diagonalAnimationLength = clip.length;
            
        // establish fire period
        firePeriod = Mathf.Max(0.0f, firePeriod - Mathf.Max(straightAnimationLength, diagonalAnimationLength) - waitBeforeFire - waitAfterFire);
        
        // start the firing loop
        FireLoop (Random.Range(0.0f, firePeriod), Random.Range(0, 2) == 0);
    }
    
	// Update is called once per frame
	void Update () 
	{
		
	}
}
