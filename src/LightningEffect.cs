using UnityEngine;

/// <summary>
/// A lightning arc: a jagged line from one point to another, shaded from the start colour at the
/// source to the end colour at the target, and removed after its time.
/// </summary>
public class LightningEffect : MonoBehaviour
{
	// Segments along the arc; the inner points are pushed aside by up to jitter.
	public int segments = 6;
	public float jitter = 0.2f;
	
	public static LightningEffect Create(Vector3 from, Vector3 to, float time, Color startColor, Color endColor)
	{
		GameObject obj = PrefabFactory.Instance.CreateLightningEffect();
		LightningEffect lightning = obj.GetComponent<LightningEffect>();
		
		LineRenderer line = obj.GetComponent<LineRenderer>();
		line.useWorldSpace = true;
		line.SetColors(startColor, endColor);
		line.SetVertexCount(lightning.segments + 1);
		for (int i = 0; i <= lightning.segments; i++)
		{
			Vector3 point = Vector3.Lerp(from, to, (float)i / lightning.segments);
			// The two ends stay on the source and the target.
			if (i > 0 && i < lightning.segments)
			{
				point += Random.insideUnitSphere * lightning.jitter;
			}
			line.SetPosition(i, point);
		}
		
		Destroy(obj, time);
		
		return lightning;
	}
}
