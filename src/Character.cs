/*
 * Wraps a loaded player avatar: a static table of resource paths lets LoadCharacter instantiate
 * one by index, and the instance then serves hop, death and movement clips, plays its hop
 * animation, hides or shows its body, and drives speed and shield trail effects. Update moves the
 * shield trails each frame unless the game is paused, and Die spawns gibs and silences the
 * character's audio. Hop clip choice and hop animation direction keep per-instance state, so each
 * call depends on the ones before it.
 */
using UnityEngine;

// Character objects represent player avatars and provide access to character-specific sounds and animations.

public class Character : MonoBehaviour
{
	// Indexes loaded characters live at
	private static string[] characterPaths = new string[] { "Prefabs/Characters/Joe",
															"Prefabs/Characters/Jane",
															"Prefabs/Characters/Business",
															"Prefabs/Characters/Construction",
															"Prefabs/Characters/BBall",
															"Prefabs/Characters/Biker",
															"Prefabs/Characters/Cop",
															"Prefabs/Characters/Convict",
															"Prefabs/Characters/Cowboy",
															"Prefabs/Characters/Bishop",
															"Prefabs/Characters/Drummer",
															"Prefabs/Characters/Football",
															"Prefabs/Characters/Maid",
															"Prefabs/Characters/Fez",
															"Prefabs/Characters/Sailor",
															"Prefabs/Characters/HorseHead",
															"Prefabs/Characters/Hugs",
															"Prefabs/Characters/Nun",
															"Prefabs/Characters/Plumber",
															"Prefabs/Characters/PunkGirl",
															"Prefabs/Characters/Rasta",
															"Prefabs/Characters/SchoolGirl",
															"Prefabs/Characters/Clown",
															"Prefabs/Characters/Gardener",
															"Prefabs/Characters/Lumberjack",
															"Prefabs/Characters/Scientist",
															"Prefabs/Characters/Surgeon",
															"Prefabs/Characters/Soldier",
															"Prefabs/Characters/Undies",
															"Prefabs/Characters/Granny",
															"Prefabs/Characters/Fireman",
															"Prefabs/Characters/Hazmat",
															"Prefabs/Characters/Indy",
															"Prefabs/Characters/Mountie",
															"Prefabs/Characters/Wizard",
															"Prefabs/Characters/MoneyBags",
															"Prefabs/Characters/Rambo",
															"Prefabs/Characters/Jason",
															"Prefabs/Characters/Trucker",
															"Prefabs/Characters/Kryton", 
															"Prefabs/Characters/Tesla",
															"Prefabs/Characters/RollerGirl",
															"Prefabs/Characters/DogWalker",
															"Prefabs/Characters/Pizza"
														};
	
	public Animation hopAnimation;
	public string hopAnimationName;
	public AudioClip[] hopAudios;
	public AudioClip[] fastHopAudios;

	public AudioClip deathSound;

	public AudioClip[] additionalMovementSounds;
	/// <summary>
	/// Compared against a random roll between 0 and 1: a value of 1 gives a clip on nearly every
	/// call, and 0 never does.
	/// </summary>
	public float additionalMovementSoundProbability = 1.0f;
										
	public float hopMultiplier = 1.0f;

	public Transform handPosition;

	public TrailRenderer[] speedTrails;
	public TrailRenderer[] shieldTrails;
	
	public Object[] startPickups;
	
	public GameObject body;
	public GameObject[] extraBodyParts;
	
	public GameObject[] gibs;
	/// <summary>
	/// Copies spawned per gib prefab, so 3 prefabs with 4 each give 12 gibs.
	/// </summary>
	public int numEachGib;	
	public float gibForceMultiplier = 1.0f;
	public Transform gibOrigin;
	public bool randomlyRotateGibs = true;
	/// <summary>
	/// When set, spawned gibs become children of the character and move with it.
	/// </summary>
	public bool parentGibsToCharacter;

	/// <summary>
	/// Orbit speed of the shield trails in degrees per second, passed to RotateAround.
	/// </summary>
	private float shieldRotSpeed = 500.0f;
	/// <summary>
	/// Bob rate in radians per second; 5 gives one up-and-down cycle about every 1.26 seconds (2π /
	/// 5).
	/// </summary>
	private float shieldOscSpeed = 5.0f;
	private float shieldOscParam;

	/// <summary>
	/// True means the next PlayHopAnimation plays backwards from the end; each call flips it.
	/// </summary>
	private bool animationDirection = true;

	public bool cycleHopAudio;
	/// <summary>
	/// Round-robin positions for HopAudio; they advance on every call, even when clips are picked
	/// at random.
	/// </summary>
	private int hopAudioIndex;
	private int fastHopAudioIndex;
	
	// If the character has additional movement sounds, grab one based
	// on the AdditionalMovementSoundProbability. Otherwise, return null.
	public AudioClip AdditionalMovementSound()
	{
		if(additionalMovementSounds.Length > 0 && Random.Range(0.0f, 1.0f) < additionalMovementSoundProbability)
		{
			return additionalMovementSounds[Random.Range(0, additionalMovementSounds.Length)];
		}
		
		return null;
	}
	
	public AudioClip HopAudio(bool fast)
	{
		if(fast && fastHopAudios.Length > 0)
		{
			// The index moves before it is read, so with 3 clips and cycling on, successive calls
			// return clips 1, 2, 0, 1 and so on.
			fastHopAudioIndex = (fastHopAudioIndex + 1) % fastHopAudios.Length;
			return fastHopAudios[cycleHopAudio ? fastHopAudioIndex : Random.Range(0, fastHopAudios.Length)];
		}
		else if(!fast && hopAudios.Length > 0)
		{
			hopAudioIndex = (hopAudioIndex + 1) % hopAudios.Length;
			return hopAudios[cycleHopAudio ? hopAudioIndex : Random.Range(0, hopAudios.Length)];
		}

		// Reached when the array for the requested speed is empty; the other speed's clips are not
		// used instead.
		return null;
	}
	
	public AudioClip DeathAudio()
	{
		return deathSound;
	}
	
	public virtual float HopMultiplier()
	{
		return hopMultiplier;
	}
	
	public virtual void PlayHopAnimation()
	{
		if(hopAnimation != null)
		{
			AnimationState st = hopAnimation[hopAnimationName];
			if(st != null)
			{
				// Consecutive hops play the clip backward from st.length, then forward from 0, in
				// turn.
				if(animationDirection)
				{							
					st.speed = -1.0f;
					st.time = st.length;
				}
				else
				{			
					st.speed = 1.0f;
					st.time = 0.0f;
				}
				
				animationDirection = !animationDirection;				
				hopAnimation.Play();
			}
		}	
	}

	public Transform HandTransform()
	{
		// Falls back to the character's own transform when no hand point is set.
		if(handPosition != null)
			return handPosition;

		return transform;
	}

	public void Hide()
	{
		if(body != null)
		{
			body.renderer.enabled = false;
		}
		
		// Unlike Toggle, which only flips the main body, Hide also turns off every extra body
		// part.
		for(int i = 0; i < extraBodyParts.Length; i++)
		{
			extraBodyParts[i].renderer.enabled = false;
		}
	}
		

	public void Toggle()
	{
		if(body != null)
		{
			body.renderer.enabled = !body.renderer.enabled;
		}
	}
	
	// Make the character black.
	public void Char()
	{
		// Covers every renderer under the character, including extra parts and any gibs parented
		// to it; reading Renderer.material gives each renderer its own material copy, so shared
		// materials elsewhere keep their colour.
		Renderer[] rends = this.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rends)
		{
			r.material.color = Color.black;
		}
	}
	
	public virtual void SpeedEffect(bool on)
	{
		if(on)
		{
			foreach(TrailRenderer tr in speedTrails)
			{
				tr.enabled = true;
			}
		}
		else
		{
			foreach(TrailRenderer tr in speedTrails)
			{
				tr.enabled = false;
			}
		}			
	}
	
	public virtual void ShieldEffect(bool on)
	{
		if(on)
		{
			foreach(TrailRenderer tr in shieldTrails)
			{
				tr.enabled = true;
			}
		}
		else
		{
			foreach(TrailRenderer tr in shieldTrails)
			{
				tr.enabled = false;
			}
		}			
	}
	
	public virtual void Die(DeathState deathType)
	{				
		// Gibs spawn only when there are gib prefabs and a gibOrigin; otherwise Die only mutes
		// audio.
		if(gibs.Length > 0 && gibOrigin != null)
		{
			for(int i = 0; i < gibs.Length; ++i)
			{
				for(int ii = 0; ii < numEachGib; ++ii)
				{
					GameObject gib = GameObject.Instantiate(gibs[i], gibOrigin.position, randomlyRotateGibs ? Random.rotation : gibOrigin.rotation) as GameObject;
					
					if(parentGibsToCharacter)		
					{
						gib.transform.parent = transform;
					}
												
					Gibs g = gib.GetComponent<Gibs>();
					if(g != null)
					{
						// Each gib is pushed upward by 100 with a random sideways part between -50
						// and 50 on x and z, all scaled by gibForceMultiplier; gibs without a Gibs
						// component get no push.
						g.AddForce(new Vector3(Random.Range(-50.0f,50.0f),100.0f,Random.Range(-50.0f,50.0f)) * gibForceMultiplier);				
					}
				}
			}
		}
		
		// GetComponentsInChildren includes this object, so audio sources on the character, its
		// children and any parented gibs are all disabled.
		AudioSource[] aSources = GetComponentsInChildren<AudioSource>();
		foreach(AudioSource aSource in aSources)
		{
			aSource.enabled = false;
		}		
	}	
	
	// Use this for initialization
	protected virtual void Start() 
	{
		// Both trail sets start disabled until SpeedEffect or ShieldEffect is called with true.
		SpeedEffect(false);
		ShieldEffect(false);		
	}
		
	// Update is called once per frame
	protected virtual void Update() 
	{		
		// While paused the shield trails stop orbiting and bobbing.
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}			

		AdvancePowerupEffects(Time.deltaTime);
	}		
	
	protected void AdvancePowerupEffects(float t)
	{
		// Advance the shield!

		shieldOscParam += t * shieldOscSpeed;

		// Wrapping keeps the phase between 0 and 2π so the float stays small; Sin returns the same
		// value either way.
		if(shieldOscParam > 2 * Mathf.PI)
		{
			shieldOscParam -= 2 * Mathf.PI;
		}

		foreach(TrailRenderer tr in shieldTrails)
		{
			// RotateAround takes degrees, so with t in seconds the trails orbit 500 degrees per
			// second about the character's vertical axis.
			tr.transform.RotateAround(this.transform.position, Vector3.up, t * shieldRotSpeed);
			// Only y is overwritten, so each trail bobs ±0.5 around the character's height while
			// keeping the x and z from the orbit.
			tr.transform.position = new Vector3(tr.transform.position.x, Mathf.Sin(shieldOscParam) * 0.5f + this.transform.position.y, tr.transform.position.z);
		}
	}

	// Loads a character.
	public static Character LoadCharacter(int ind, Vector3 position, Quaternion rotation)
	{
		// Indexes past the end of the table fall back to the first character.
		if(ind >= characterPaths.Length)
		{
			ind = 0; 
		}		

		// GetComponent looks only on the root object of the spawned prefab.
		GameObject asset = GameObject.Instantiate(Resources.Load(characterPaths[ind]), position, rotation) as GameObject;
		return asset.GetComponent<Character>();
	}
}
