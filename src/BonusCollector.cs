using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers this object as receiver on each ViewCapturer and reacts to captures.
/// </summary>
public class BonusCollector : MonoBehaviour {
    public List<ViewCapturer> list;

    // Use this for initialization
    void Start () {

        foreach (var i in list)
        {
            i.InitReceiver(gameObject);
            Debug.Log("Activate");
        }
	}
	
    public void OnCaptured(GameObject sender)
    {
        // The sender must have a ReplaceDeleteTimeouter component.
        sender.transform.GetComponent<ReplaceDeleteTimeouter>().Change();
    }
	// Update is called once per frame
	void Update () {
	
	}
}
