/*
 * Passes projectile hits on the turret's top to the parent Turret, and records a kill with the
 * game service manager when a hit destroys it.
 */
using UnityEngine;

public class TurretTop : MonoBehaviour
{
    private Turret      turret;

    void Start()
    {
        turret = GetComponentInParent<Turret>();
    }

    void OnTriggerEnter (Collider other)
    {
        // Without a parent Turret, hits are ignored.
        if (turret == null)
            return;
            
        Projectile proj = other.gameObject.GetComponent<Projectile>();
        if (proj != null)
        {
            if (turret.Damage(proj.Damage()))
                GameServiceManager.Instance.RecordKill ();
        }
    }
}
