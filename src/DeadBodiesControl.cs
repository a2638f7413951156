/*
 * Limits how many dead bodies keep solid colliders, and lets older bodies sink away. A static
 * list, shared by every instance, holds bodies in arrival order. When a new body arrives at the
 * limit, the oldest has its colliders turned into triggers; a timer does the same after the
 * maximum lifetime. From then on, each frame checks the last found collider and destroys the body
 * once it is below y = -10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeadBodiesControl : MonoBehaviour {

    static List<DeadBodiesControl> activeBodies;

    Collider detector;
    bool getOut;
	// Use this for initialization
	void Start () {
        StartCoroutine(GetOut());
        if (activeBodies == null)
        {
            activeBodies = new List<DeadBodiesControl>();
        }
        // Bodies destroyed since, by sinking or by a scene load, leave the list.
        activeBodies.RemoveAll(b => b == null);
        // With deadBodiesMax at 5, a sixth body finds Count 5 > 4 and evicts index 0 before adding
        // itself.
        if (activeBodies.Count > GameConfig.deadBodiesMax-1)
        {
            var b = activeBodies[0];
            b.DisableColls();
            activeBodies.RemoveAt(0);
        }
        activeBodies.Add(this);
	}

    IEnumerator GetOut()
    {
        yield return new WaitForSeconds(GameConfig.deadBodiesTimeMax);
        DisableColls();
    }

    public void DisableColls()
    {
        // getOut makes the switch run only once, whether eviction or the timer calls it first.
        if (!getOut)
        {
            getOut = true;
            var detectors = new List<Collider>();
            gameObject.transform.GetComponentsInChildren<Collider>(true, detectors);
            foreach (var c in detectors)
            {
                c.isTrigger = true;
                detector = c;
            }
        }
    }
    void Update()
    {
        if (getOut)
        {
            
            if (detector.transform.position.y < -10)
            {
                Destroy(gameObject);
            }
        }
    }
}
