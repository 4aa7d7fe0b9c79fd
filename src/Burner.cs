using UnityEngine;

/// <summary>
/// Sets its object on fire. Ignite starts the fire effects once; the object then burns for as long
/// as it lives.
/// </summary>
public class Burner : MonoBehaviour
{
	public ParticleFix[] fires = new ParticleFix[0];
	
	private bool burning;
	
	public void Ignite()
	{
		if (burning)
		{
			return;
		}
		
		burning = true;
		foreach (ParticleFix fire in fires)
		{
			fire.Play();
		}
	}
	
	public bool IsBurning()
	{
		return burning;
	}
}
