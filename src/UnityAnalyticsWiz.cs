/*
 * Starts the Unity Analytics SDK with the configured project id.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;


public class UnityAnalyticsWiz : MonoBehaviour
{

	public string         projID;

	// Use this for initialization
	void Start ()
	{
		UnityAnalytics.StartSDK (projID);
	}
	

}
