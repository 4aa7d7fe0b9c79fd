using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the player and pulls coins while a Magnet pickup runs. Each frame it registers with the
/// coins within range, which then fly to it at AttractSpeed; switching it off lets them go.
/// </summary>
public class Magnet : MonoBehaviour {
	public float range = 3f;
	public float minSpeed = 4f;
	public float maxSpeed = 12f;
	
	private bool isOn;
	private List<Pickup> coins = new List<Pickup>();
	
	public bool IsEnabled() {
		return isOn;
	}
	
	/// <summary>
	/// Coins speed up as they close in: minSpeed at the edge of the range, maxSpeed at the magnet.
	/// </summary>
	public float AttractSpeed(Vector3 position) {
		float t = Mathf.Clamp01(Vector3.Distance(position, transform.position)/range);
		return Mathf.Lerp(maxSpeed, minSpeed, t);
	}
	
	public void SetOn(bool on) {
		isOn = on;
		if (!on) {
			foreach (Pickup coin in coins) {
				if (coin != null) {
					coin.RemoveMagnet(this);
				}
			}
			coins.Clear();
		}
	}
	
	void Update() {
		if (!isOn || GameData.gameState == GameState.PAUSED) {
			return;
		}
		
		coins.RemoveAll(c => c == null);
		foreach (Pickup p in FindObjectsOfType<Pickup>()) {
			if (p.pickupType == PickupType.Coin && !coins.Contains(p) && Vector3.Distance(p.transform.position, transform.position) <= range) {
				p.AddMagnet(this);
				coins.Add(p);
			}
		}
	}
}
