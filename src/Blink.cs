/*
 * Spins its object about its local Y axis every frame and can build a cross of two thin copies of
 * the template object beneath itself. Play makes both copies active, centres them on this
 * transform and records each with a value in parts. BlinkSelf, once started, repeats Play every
 * timeout seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Blink : MonoBehaviour {
    public GameObject circle;
    float rotateSpeed;
    float timeout;
    float speed;
    Dictionary<GameObject, float> parts;
	// Use this for initialization
	void Start () {
        parts = new Dictionary<GameObject, float>();
        timeout = 5;
        rotateSpeed = 15;
        speed = 0.5f;
	}

    IEnumerator BlinkSelf()
    {
        yield return new WaitForSeconds(timeout);
        Play();
        StartCoroutine(BlinkSelf());
    }

	void Play () {
        GameObject circleCopy = (GameObject)Instantiate(circle);
        circleCopy.SetActive(true);
        circleCopy.transform.parent = transform;
        circleCopy.transform.localPosition = new Vector3(0, 0, 0);
        circleCopy.transform.localScale = new Vector3(0.05f, 0.2f, 1);
        parts.Add(circleCopy, 0);
        circleCopy = (GameObject)Instantiate(circle);
        circleCopy.SetActive(true);
        circleCopy.transform.parent = transform;
        circleCopy.transform.localPosition = new Vector3(0, 0, 0);
        circleCopy.transform.localScale = new Vector3(0.05f, 0.2f, 1);
        circleCopy.transform.localEulerAngles = new Vector3(0,0,-90);
        parts.Add(circleCopy, -0.2f);
	}

    void Update()
    {
        // The step is rotateSpeed degrees per frame, not per second, so at 60 frames a second it
        // turns 900 degrees a second.
        transform.Rotate(new Vector3(0, rotateSpeed, 0));
    }
}
