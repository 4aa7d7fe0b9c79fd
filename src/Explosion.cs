using UnityEngine;

/// <summary>
/// Marks an explosion's object: a car it touches blows up, and an enemy it touches is killed
/// (Car and Enemy look for it in OnTriggerEnter).
/// </summary>
public class Explosion : MonoBehaviour
{
}
