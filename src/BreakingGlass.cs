/*
 * Glass that breaks when shot: OnFire lowers the parent's ViewCapturer life and calls
 * ReceiveDamage. ReceiveDamage either swaps the glass for next and destroys it, or plays the break
 * animation and disables its collider, and may also activate next.
 */
using UnityEngine;

public class BreakingGlass : MonoBehaviour, IFireable
{
	public Animator animator;
	public GameObject next;
	public bool activeNextAndPlayMyAnimation = false;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void ReceiveDamage ()
	{
		if (next && !activeNextAndPlayMyAnimation) {
			next.SetActive (true);
			Destroy (gameObject);
		} else {
			if (activeNextAndPlayMyAnimation) {
				next.SetActive (true);
			}
			animator.SetTrigger ("break");
			GetComponent<Collider> ().isTrigger = true;
			GetComponent<Collider> ().enabled = false;
		}
	}

	public void OnFire (SimpleWeapon wpn, RaycastHit hit)
	{
		transform.parent.GetComponent<ViewCapturer> ().life--;
		ReceiveDamage ();
	}

}
