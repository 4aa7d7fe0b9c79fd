using UnityEngine;

/// <summary>
/// Plays the game's shared sounds through its own AudioSource: one clip per SoundType, indexed by
/// the type's value. Silent while sound is switched off (GameData.soundOff).
/// </summary>
public class SoundsManager : MonoBehaviour
{
	// Indexed by (int)SoundType.
	public AudioClip[] clips;
	
	private static SoundsManager instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public static void PlaySound(SoundType type, float volume)
	{
		if (instance == null || GameData.soundOff != 0)
		{
			return;
		}
		
		instance.audio.PlayOneShot(instance.clips[(int)type], volume);
	}
}
