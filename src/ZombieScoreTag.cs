/*
 * Shows a score tag with a name and an avatar that trails a zombie's head, and draws a two-point
 * line from the tag's end to the head. Create fills the texts from a top-score entry, hides the
 * avatar quad when there is no avatar and places the tag at the zombie. Once the head transform is
 * gone, the tag destroys itself.
 */
using UnityEngine;

public class ZombieScoreTag : MonoBehaviour 
{
	const float minFollowSpeed = 4.0f;
	const float followMul = 2.0f;
	
	public TextMesh scoreTextMesh;
	public TextMesh nameTextMesh;
	public GameObject avatarQuad;
	
	private LineRenderer lr;
	public Transform tagEndTransform;
    private Transform tagStartTransform;
    
    static public ZombieScoreTag Create (Zombie z, GameServiceManager.TopScore ts)
    {
        GameObject obj = PrefabFactory.Instance.CreateZombieScoreTag();
        ZombieScoreTag tag = obj.GetComponent<ZombieScoreTag>();
		// A null entry leaves the prefab's text and avatar unchanged.
		if(ts != null) {
			tag.scoreTextMesh.text = ts.score.ToString ();
			tag.nameTextMesh.text = (ts.playerTemplate != null) ? ts.playerTemplate.Name : string.Empty;
			if(ts.playerTemplate != null) {
				if(ts.playerTemplate.Avatar != null) {
					tag.avatarQuad.renderer.material.mainTexture = ts.playerTemplate.Avatar;
				} else {
					tag.avatarQuad.renderer.enabled = false;
				}
			} else {
				tag.avatarQuad.renderer.enabled = false;
			}
		}

        tag.transform.position = z.transform.position;
        tag.tagStartTransform = z.HeadTransform();

        return tag;
    }

	// Use this for initialization
	void Start () 
	{
		lr = gameObject.GetComponent<LineRenderer> ();
		// Two vertices: index 0 at the tag's end and index 1 at the head.
		lr.SetVertexCount (2);
	}

	void Update () 
	{
        if (tagStartTransform == null)
        {
            Destroy(gameObject);
            return;
        }
        
		// Speed grows with the squared distance, so a far tag catches up fast: at 3 units away it
		// moves 9 * 2 = 18 units per second, and near the head it never drops below 4.
		float followSpeed = Mathf.Max (minFollowSpeed, (transform.position - tagStartTransform.position).sqrMagnitude * followMul);
		transform.position = Vector3.MoveTowards (transform.position, tagStartTransform.position, Time.deltaTime * followSpeed);

		lr.SetPosition (0, tagEndTransform.position);
		lr.SetPosition (1, tagStartTransform.position);
	}
}
