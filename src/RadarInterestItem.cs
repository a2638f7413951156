using UnityEngine;

public class RadarInterestItem : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Registered in Start, so a Radar set in Awake already exists when scenes load together.
        Radar.AddItem(this);
	}

    void OnDestroy(){
        Radar.RemoveItem(this);
    }
}
