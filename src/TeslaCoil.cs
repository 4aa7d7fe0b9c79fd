/*
 * Drives a coil's arc effects. Create fills in a prefab instance's range, period bounds and arc
 * count, and Start launches that many independent ArcLoop coroutines. Each loop picks a whole-unit
 * target near the emitter, waits, shows a glow, plays the spark systems in turn, then draws a
 * lightning arc and a ground shock before starting a fresh ArcLoop. A paused game skips the
 * effects of a round but not the next round.
 */
using UnityEngine;
using System.Collections;

public class TeslaCoil : MonoBehaviour
{
	private const float glowTime = 1;
	
	private const float sparkEffectTime = 0.1f;
	
	private const float shockTime = 0.4f;
	private const float arcTime = 0.2f;
	
	public Transform emitter;
	
	// arc start color
	public Color startColor;

	// arc end color
	public Color endColor;
	
	public ParticleSystem[] sparks;
	
	private float range;
	private float minPeriod;
	private float maxPeriod;
	
	private bool keepArcing = true;
	
	private int concurrentArcs;
	
	/// <summary>
	/// The fields are set right after the prefab is created, before Unity calls Start, so
	/// StartArcing sees the arc count; with 0 arcs no loop starts.
	/// </summary>
	public static TeslaCoil Create(float range, float minPeriod, float maxPeriod, int concurrentArcs)
	{
		GameObject mod = PrefabFactory.Instance.CreateTeslaCoil();
		TeslaCoil coil = mod.GetComponent<TeslaCoil>();
		coil.range = range;
		coil.minPeriod = minPeriod;
		coil.maxPeriod = maxPeriod;
		coil.concurrentArcs = concurrentArcs;
		
		return coil;
	}
	
	void Start()
	{
		StartArcing();
	}
	
	private void StartArcing()
	{
        for (int i = 0; i < concurrentArcs; i++)
        {
		    StartCoroutine(ArcLoop(true));
        }
	}
	
	/// <summary>
	/// first is true only for a chain's opening round. Its delay can then start at 0, so the chains
	/// begin staggered instead of all waiting at least minPeriod.
	/// </summary>
	private IEnumerator ArcLoop(bool first)
	{
        if (this != null)
        {
    		// x and z are offset by up to range either way and then rounded; for example, emitter
    		// x 4.3 with offset -2.6 gives target x 2.
    		Vector3 space = new Vector3(Mathf.Round(emitter.position.x + Random.Range(-range, range)), transform.position.y, Mathf.Round(emitter.position.z + Random.Range(-range, range)));
            // A target within one unit of the coil produces no arc this round, and the loop
            // restarts on the next frame.
            if ((space - transform.position).magnitude > 1) // must not arc to self
            {
        		float delay = Random.Range(first ? 0 : minPeriod, maxPeriod);
        		yield return new WaitForSeconds(delay);
                // Pause is checked after the wait, so a round that ends while paused shows
                // nothing.
                if (GameData.gameState != GameState.PAUSED)
                {
            		// glow on the future arc location
            		GlowEffect.Create(space, glowTime);
            		
            		// sparks from the emitter
            		float sparkTime = sparks.Length == 0 ? 0 : sparkEffectTime / sparks.Length;
            		for (int i = 0; i < sparks.Length; i++)
            		{
            			if (i == 0)
            			{
            				yield return new WaitForSeconds(glowTime * 0.9f);
            			}
            			else
            			{
            				yield return new WaitForSeconds(sparkTime);				
            			}
            			sparks[i].Play();
            		}
                    
            		if (GameData.gameState != GameState.PAUSED)
                    {
            			// arc from the emitter
            			LightningEffect.Create(emitter.position, space, arcTime, startColor, endColor);
            			
            			// shockwave at arc location
            			GroundShockEffect.Create(space, shockTime);
                    }
                }
			}
            else
            {
                yield return null;
            }
			// Each round starts a new coroutine instead of looping, so every chain keeps going for
			// as long as the object exists.
			StartCoroutine(ArcLoop(false));
		}
	}
}
