/*
 * Scales the fill sprite along x to a health fraction clamped to 0..1. The bar shows only between
 * empty and full.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public SpriteRenderer fill;
	public bool disableParent = true;
	// Use this for initialization
	void Awake () {
	
	}

	public void SetHealthCoefValue(float val)
	{
		if (val > 1)
			val = 1;
		// A value below zero, with disableParent set, deactivates the whole parent and leaves the
		// fill unchanged.
		if (val < 0) {
			val=0;
			if(disableParent) {
				transform.parent.gameObject.SetActive(false);
				return;
			}
		}

		fill.transform.localScale = new Vector3 (val,1,1);

		gameObject.SetActive (!(val == 1 || val == 0));
	}
}
