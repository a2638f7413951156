/*
 * Starts one randomly chosen pattern. Each time a pattern reports completion, it logs, starts
 * another random one and resets the wagon speed, so the same pattern can come up again.
 */
using UnityEngine;
using System.Collections.Generic;

public class JoysticRandomPaterns : MonoBehaviour {

    public List<JoysticPattern> patterns;
    public VagonDemo vagonDemo;

	void Start ()
    {
        randomPattern();
    }

    void randomPattern()
    {
        patterns[Random.Range(0, patterns.Count)].StartPattern(endPatern);
    }

	// Update is called once per frame
	void Update () {
	
	}

    void endPatern()
    {
        Debug.Log("NextPattern");
        randomPattern();
        vagonDemo.SetSpeedNormal();
    }

}
