/*
 * Component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;
using Assets.SyranexAPI.Scripts;
using Assets.SyranexAPI.Scripts.Analytics;

public class LevelEnd : MonoBehaviour {

	void Start ()
	{

    }

    void Update () {


    }
}
