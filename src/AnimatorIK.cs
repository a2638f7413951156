/*
 * Logs the layer index each time the Animator on this object runs an IK pass.
 */
using UnityEngine;

public class AnimatorIK : MonoBehaviour {

    Animator Actor;
	// Use this for initialization
	void Start () {
	    Actor = GetComponent<Animator>();

	}
    void OnAnimatorIK(int Layer)
    {
        Debug.Log(Layer);
    }
}
