/*
 * Plays one of three sound types at its own volume through SoundsManager, first setting the
 * AudioSource's ignore-listener-volume flag.
 */
using UnityEngine;

public class PlaySoundTypes : MonoBehaviour
{
	public SoundType sound1;
	public SoundType sound2;
	public SoundType sound3;
	
	public bool ignoreListenerVolume;

	public AudioSource aud;
	
	public float vol1 = 1.0f;
	public float vol2 = 1.0f;
	public float vol3 = 1.0f;
		 
	public void PlaySound1() {
		// That flag is set only when ignoreListenerVolume is on and GameData.soundOff is 0;
		// otherwise it is cleared.
		aud.ignoreListenerVolume = ignoreListenerVolume && GameData.soundOff == 0;
		SoundsManager.PlaySound(sound1, vol1);
	}
	
	public void PlaySound2() {
		aud.ignoreListenerVolume = ignoreListenerVolume && GameData.soundOff == 0;
		SoundsManager.PlaySound(sound2, vol2);
	}
	
	public void PlaySound3() {
		aud.ignoreListenerVolume = ignoreListenerVolume && GameData.soundOff == 0;
		SoundsManager.PlaySound(sound3, vol3);
	}
	
	public void DontIgnoreListener() {
		aud.ignoreListenerVolume = false;	
	}
}
