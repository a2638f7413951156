/*
 * Frees the listed rigidbodies' constraints once this object's height comes within 0.35 of root's,
 * checked every frame. SimpleAI enables this component on death. It also records its position each
 * frame so that LastPosition can put it back there.
 */
using UnityEngine;

public class ZombieNormalDeath : MonoBehaviour
{
    public Transform root;
	Vector3 lastPosition;
	public Rigidbody[] rBodys;
	void Start ()
	{
		lastPosition = transform.position;
	}

    bool notFirst;
    public bool test;

    // Update is called once per frame
    void Update () {
        
        if (test)
        {
            Debug.Log(Mathf.Abs(transform.position.y - root.position.y));
        }
        
	    if (Mathf.Abs(transform.position.y - root.position.y) <= 0.35f && rBodys != null)
	    {
	        foreach (Rigidbody body in rBodys)
	        {
	            body.constraints = RigidbodyConstraints.None;   
	        }
	    }
        lastPosition = transform.position;
	}

    public void LastPosition()
    {
        transform.position = lastPosition;
    }
}
