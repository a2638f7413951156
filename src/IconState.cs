/*
 * Builds a vertical stack of icon instances under this object, then displays a count by showing
 * only the first N icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconState : MonoBehaviour {

	public GameObject bulletIconPrefab;

	List<GameObject> bullets = new List<GameObject>();

	protected virtual int SetStartCount() {
		return 1;
	}

	// Use this for initialization
	void Start () {
		// Subclasses set the count by overriding SetStartCount. Icons sit 0.5 units apart, so
		// three icons land at local y 0, 0.5 and 1.
		int count = SetStartCount ();
		for (int i = -1; ++i < count;) {
			GameObject newB = GameObject.Instantiate(bulletIconPrefab);
			bullets.Add(newB);
			newB.transform.parent = transform;
			newB.transform.localPosition = new Vector3(0, 0.5f*i, 0);
			newB.transform.localEulerAngles = new Vector3(0, 0, 0);
			newB.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public void SetValue(int val) {
		int count = bullets.Count;
		for(int i = -1; ++i < count;) {
			// Icon i shows when i < val. With three icons, SetValue(2) shows two, and zero or less
			// hides all of them.
			if(i + 1 <= val) {
				bullets[i].SetActive(true);
			}else {
				bullets[i].SetActive(false);
			}
		}
	}
}
