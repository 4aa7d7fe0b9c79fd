/*
 * Base weapon held by the player. It keeps damage, range and fire period, tracks whether the
 * trigger is held, and limits firing to once per period. StartHolding must run before Attack or
 * Discard can use the hand model. Subclasses override attack for the actual shot and TearDown for
 * cleanup, which Discard runs first.
 */
using System;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public WeaponType weaponType;
    public UnityEngine.Object playerWeaponObject;

    public float range;
    public int damage;
    public float period;

    public Piercing piercing;
    public DestructionEffect destructionEffect;

    public float ammo;
    /// <summary>
    /// The cooldown clock. Update moves it toward period and stops there, and Attack fires only
    /// once it has reached period.
    /// </summary>
    float timeSinceAttack;

    protected bool triggerDown;

    protected PlayerWeaponModel playerWeaponModel;
    protected int kills;

    public AudioClip fleshImpactSound;

    public void StartHolding( MainPlayer p )
    {
        // The model goes into the player's hand: Attack fires from its muzzle and Discard throws it.
        GameObject model = Instantiate( playerWeaponObject, p.HandTransform().position, p.HandTransform().rotation ) as GameObject;
        model.transform.parent = p.HandTransform();
        playerWeaponModel = model.GetComponent<PlayerWeaponModel>();
    }

    public void Discard()
    {
        TearDown();

        if ( playerWeaponModel != null )
        {
            playerWeaponModel.StopEffects();

            playerWeaponModel.StartGibbing();
            playerWeaponModel.AddForce( playerWeaponModel.transform.up * 100 +
                                        playerWeaponModel.transform.right * 40 +
                                        playerWeaponModel.transform.forward * -10 );

            playerWeaponModel.AddTorque( playerWeaponModel.transform.right * -500 );
        }
    }


    public virtual void IncrementKills()
    {
        kills++;
    }

    public bool IsAttacking()
    {
        return triggerDown;
    }

    public virtual void TriggerDown()
    {
        triggerDown = true;
    }

    public virtual void TriggerUp()
    {
        triggerDown = false;
    }

    public bool Attack( Vector3 offset, Vector3 direction )
    {
        bool result = false;

        // Returns false at once when the trigger is not held, so every call needs the trigger
        // down.
        if ( ! triggerDown )        
            return result;
        
        Vector3 effectOrigin;
        Vector3 shotOrigin;

        // With a muzzle, effects start there while the shot still starts from the player plus
        // offset; without one, both use the player position.
        if ( playerWeaponModel != null && playerWeaponModel.muzzleTransform != null )
        {
            effectOrigin = playerWeaponModel.muzzleTransform.position;
            shotOrigin = MainPlayer.Instance.transform.position + offset;
        }
        else
        {
            effectOrigin = MainPlayer.Instance.transform.position + offset;
            shotOrigin = effectOrigin;
        }



        // The clock resets even when attack returns false, so a failed shot still costs a full
        // period. Since the clock starts at 0, the first shot waits one period.
        if ( timeSinceAttack >= period )
        {
            result = attack( effectOrigin, shotOrigin, direction );
            timeSinceAttack = 0;
        }

        return result;
    }

    protected virtual bool attack( Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction )
    {
        Debug.Log( "Base attack" );
        return true;
    }

    public virtual void Update()
    {
        if ( GameData.gameState == GameState.PAUSED )
            return;

        // Pausing freezes the cooldown. With period 0.5 at 60 frames a second, the clock refills
        // in about 30 frames.
        if ( timeSinceAttack != period )
        {
            timeSinceAttack = Mathf.MoveTowards( timeSinceAttack, period, Time.deltaTime );
        }
    }

    public virtual bool Advance( float t )
    {
        return false;
    }

    protected void PlayFleshImpactSound()
    {
        if ( audio != null && fleshImpactSound != null )
        {
            audio.PlayOneShot( fleshImpactSound );
        }
    }

    protected virtual void TearDown()
    {

    }
}
