/*
 * Destroys its object ten seconds after Start through a coroutine; WaitForSeconds uses scaled
 * time, so a zero time scale holds it back.
 */
using UnityEngine;
using System.Collections;

public class RemoveFromTime : MonoBehaviour {

    float timeToRemove = 10;

	void Start () {
        StartCoroutine(removeFromTime());
	}
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator removeFromTime()
    {
        yield return new WaitForSeconds(timeToRemove);
        Object.Destroy(this.gameObject);
    }
}
