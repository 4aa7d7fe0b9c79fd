/*
 * An enemy with two detachable arms that it loses as its health drops, and that falls apart when
 * killed. Create picks a Grenadier or Gunner at random. Score zombies are Gunners whose gibs last
 * twice as long. Damage maps the remaining health to the part that comes off, and explode moves
 * the pieces according to the destruction effect before handing over to Enemy's explode.
 */
using UnityEngine;

public class Zombie : Enemy
{
    const float scoreGibsTTLMultiplier = 2;

    public Gibs leftArm, rightArm;
    public Transform headTransform;

    bool isScoreZombie;
    bool isFriendZombie;

    #region Static
    public Transform HeadTransform()   {  return headTransform;  }

    public static Enemy Create( Slice slice, int x, MainPlayer player = null )
    {
        // Random.Range(0, 2) returns 0 or 1, so each kind is picked half the time.
        if ( Random.Range( 0, 2 ) == 0 )
            return Grenadier.Create( slice, x );

        return Gunner.Create( slice, x );
    }

    public static Enemy CreateScoreZombie( Slice slice, int x, GameServiceManager.TopScore ts )
    {
        Zombie zombie = Gunner.Create( slice, x );
        zombie.isScoreZombie = true;
        return zombie;
    }
    #endregion


    void Awake()
    {
    }

    public override bool Damage( int damage, Vector3 position, Vector3 force, 
                                DestructionEffect effect, bool isWeapon = false )
    {
        // A zombie that is already dead reports dead again without changing anything.
        if ( health <= 0 )
            return true;
        
        health -= damage;

        // The health left after the hit decides the result. From 3, a 1-damage hit leaves 2 and
        // drops the left arm, a second leaves 1 and drops the right arm, and a third explodes it.
        // A 2-damage hit from 3 drops only the right arm, and the left stays on until explode.
        if ( health <= 0 )
        {
            explode( force, effect, isWeapon );
            
            return true;
        }
        else if ( health <= 1 )
        {
            if ( isScoreZombie )
                rightArm.ttl *= scoreGibsTTLMultiplier;

            rightArm.StartGibbing();

            // Fire sets the arm burning if it has a Burner. Laser melts it and floats it up with
            // gravity off, instead of using the hit force.
            if ( effect == DestructionEffect.Fire )
            {
                Burner b = rightArm.gameObject.GetComponent<Burner>();
                if ( b != null )
                {
                    b.Ignite();
                }

                rightArm.AddForce(force);
            }
            else if ( effect == DestructionEffect.Laser )
            {
                Melter m = rightArm.gameObject.GetComponent<Melter>();
                if ( m != null )
                {
                    m.Melt();
                }
                rightArm.ZeroGravity();
                rightArm.AddForce( Vector3.up * 12 );
            }
            else
            {
                rightArm.AddForce(force);
            }
        }
        else if ( health <= 2 )
        {
            if ( isScoreZombie )
                leftArm.ttl *= scoreGibsTTLMultiplier;

            leftArm.StartGibbing();


            if ( effect == DestructionEffect.Fire )
            {
                Burner b = leftArm.gameObject.GetComponent<Burner>();
                if ( b != null )
                {
                    b.Ignite();
                }
                
                leftArm.AddForce(force);
            }
            else if ( effect == DestructionEffect.Laser )
            {
                Melter m = leftArm.gameObject.GetComponent<Melter>();
                if ( m != null )
                {
                    m.Melt();
                }
                leftArm.ZeroGravity();
                leftArm.AddForce( Vector3.up * 12 );
            }
            else
            {
                leftArm.AddForce( force );
            }
        }

        return false;
    }

    protected override void explode( Vector3 force, DestructionEffect effect, bool isWeapon = false )
    {
        // Electricity plays the shock effect and sound instead of breaking the body here. Other
        // effects break every child Gibs, the arms included.
        if ( effect == DestructionEffect.Electricity )
        {
            ZombieShockEffect.Create( transform );
            PlayShockSound();
        }
        else
        {
            Gibs[] gibs = gameObject.GetComponentsInChildren<Gibs>();

            foreach ( Gibs gib in gibs )
            {
                if ( isScoreZombie )
                    gib.ttl *= scoreGibsTTLMultiplier;

                gib.StartGibbing();
                
                if ( effect == DestructionEffect.Fire )
                {
                    Burner b = gib.gameObject.GetComponent<Burner>();
                    if ( b != null )
                    {
                        b.Ignite();
                    }
                    
                    gib.AddForce(force);
                }
                else if ( effect == DestructionEffect.Laser )
                {
                    Melter m = gib.gameObject.GetComponent<Melter>();
                    if ( m != null )
                    {
                        m.Melt();
                    }
                    gib.ZeroGravity();
                    gib.AddForce( Vector3.up * 12 );
                }
                else
                {
                    gib.AddForce(force);
                }
            }
        }

        // Runs for every effect, after the pieces have been set moving.
        base.explode( force, effect, isWeapon );
    }

    protected int ActivationRange()
    {
        return 3;
    }


}
