using UnityEngine;

/// <summary>
/// A log drifting across a liquid row. logPrefabs[i] is a log i + 1 columns long.
/// </summary>
public class Log : Floater
{
	/// <summary>
	/// A log of the given length entering the row from the edge it flows in from (x = -length when
	/// speed is positive, else just past the last column), kept behind lastFloater when that one has
	/// not yet cleared the edge.
	/// </summary>
	public static Log Create(Liquid liquid, float speed, int length, Floater lastFloater) {
		GameObject go = PrefabFactory.Instance.CreateLog(length - 1);
		Log log = go.GetComponent<Log>();
		log.speed = speed;
		
		float x = speed > 0f ? -length : liquid.walkability.Length;
		if (lastFloater != null) {
			float lastX = lastFloater.transform.position.x;
			x = speed > 0f ? Mathf.Min(x, lastX - length) : Mathf.Max(x, lastX + lastFloater.length);
		}
		go.transform.position += new Vector3(x, liquid.SurfaceHeight(), liquid.Index());
		go.transform.parent = liquid.transform;
		return log;
	}
}
