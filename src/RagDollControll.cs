/*
 * Holds a ragdoll still by making every child Rigidbody kinematic with rotation frozen until
 * something frees the bones. The object is removed once it falls to y -50, when a downward ray
 * hits something tagged water or no, or 6 seconds after canBeDes is set.
 */
using UnityEngine;

public class RagDollControll : MonoBehaviour {

    private Rigidbody[] bodies;
    public bool canBeDes;

    void Start () {
        bodies = gameObject.GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody body in bodies)
        {
            body.isKinematic = true ;
            body.constraints = RigidbodyConstraints.FreezeRotation;
        }
    }
	
	void Update () {
        if (transform.position.y <= -50)
        {
            Destroy(gameObject);
        }
        if(canBeDes)
        {
            Destroy(gameObject,6);
        }
        RaycastHit hit;
        // The ray has no length limit, so ground tagged water or no anywhere below removes the
        // object at once.
        if(Physics.Raycast(transform.position , Vector3.down , out hit))
        {
            if(hit.transform.tag == "water" || hit.transform.tag == "no")
            {
                Destroy(gameObject);
            }
        }
	}
}
