/*
 * Destroys its GameObject destroyTime seconds after Start; the wait uses scaled time, so at
 * timeScale 0.1 a 10 second wait takes 100 real seconds.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour {

    public float destroyTime = 10;

	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForSeconds(destroyTime);
        Destroy(gameObject);
	}
}
