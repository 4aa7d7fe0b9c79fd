/*
 * Moves a fired shot straight ahead each unpaused frame and ends it on its first trigger or
 * collision. Any Obstacle hit takes the stored damage, the optional hitObject spawns in its place,
 * and the shot is destroyed. Init must run at launch to set position, direction, damage and force,
 * drop parts outside their level range and schedule removal after timeToLive.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Object hitObject;
    public float speed;
    public float timeToLive;
    public ProjectileComponent[] projectileComponents;
    public bool explosive = false;

    private float forceMultiplier;
    private int damage;

    public Vector3 rotationRate = Vector3.zero;

    void OnTriggerEnter(Collider other)
    {
        Obstacle obstacle = other.GetComponent<Obstacle>();
        if (obstacle != null)
        {
            obstacle.Hit(damage);
        }

        if (hitObject != null)
        {
            Instantiate(hitObject, transform.position, transform.rotation);
        }
        Destroy(this.gameObject);
    }

    void OnCollisionEnter(Collision other)
    {
        Obstacle obstacle = other.collider.GetComponent<Obstacle>();
        if (obstacle != null)
        {
            obstacle.Hit(damage);
        }

        if (hitObject != null)
        {
            Instantiate(hitObject, transform.position, transform.rotation);
        }

        // Particle children are detached and stopped rather than destroyed with the shot, then
        // removed a second later so their trails can finish.
        foreach(ParticleFix p in GetComponentsInChildren<ParticleFix>())
        {
            p.Stop(true);
            p.transform.parent = null;
            Destroy(p.gameObject, 1f);
        }
        
        Destroy(this.gameObject);
    }

    public float ForceMultiplier()
    {
        return forceMultiplier;
    }

    public bool IsExplosive()
    {
        return explosive;
    }

    public int Damage()
    {
        return damage;
    }

    public void Init(Vector3 origin, Vector3 direction, int damage, float forceMultiplier, int level = 0)
    {
        Debug.Log("init projectile");
        transform.position = origin;
        transform.forward = direction;
        this.damage = damage;
        this.forceMultiplier = forceMultiplier;

        
        // Components whose minLevel to maxLevel range excludes level are destroyed: level 2 keeps
        // a component set to 1 to 3.
        for (int i = 0; i < projectileComponents.Length; i++)
        {
            ProjectileComponent pc = projectileComponents[i];
            if (level < pc.minLevel || level > pc.maxLevel)
                Destroy(pc);
        }
        
        Destroy(this.gameObject, timeToLive);
    }

    void Update()
    {
        if (GameData.gameState == GameState.PAUSED)
            return;

        // Travels speed units per second along its facing.
        transform.position += transform.forward * speed * Time.deltaTime;

        if (rotationRate != Vector3.zero)
        {
            transform.Rotate(rotationRate * Time.deltaTime);
        }
    }
}
