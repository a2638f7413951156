/*
 * Draws a minimap. Tracked items register through the static AddItem and RemoveItem on the single
 * instance set in Awake, and each one gets a dot child. Every frame, Update turns the radar by the
 * camera yaw and repositions and recolors each dot from the target's position relative to the
 * player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour {

    private static Radar _instance;

    public Transform player;
    public Transform cameras;
    public GameObject dotPrefab;

    private List<RadarItemView> items = new List<RadarItemView>();
    public float range = 10;
    public float scale = 0.005f;
    public Color inVision = Color.red;
    public Color notInVision = Color.gray;

    public static void AddItem(RadarInterestItem item){
        // Calls made before any Radar has run Awake are dropped, so those items never get a dot.
        if (_instance == null)
            return;
        RadarItemView view = new RadarItemView();
        view.target = item.transform;
        view.view = Instantiate(_instance.dotPrefab).transform;
        view.view.parent = _instance.transform;
        view.view.localScale = _instance.dotPrefab.transform.localScale;
        view.view.localEulerAngles = new Vector3();
        _instance.items.Add(view);
        Vector3 pos = _instance.player.InverseTransformPoint(view.target.position);
        // The player-local x and z become the dot's x and y: a target 4 right and 10 ahead, with
        // scale 0.005, sits at (0.02, 0.05).
        pos = new Vector3(pos.x, pos.z);
        view.view.localPosition = pos * _instance.scale;
        view.renderer = item.GetComponentInChildren<SkinnedMeshRenderer>();
   }

    public static void RemoveItem(RadarInterestItem item){
        if (_instance == null)
            return;
        RadarItemView view = null;
        // Items are matched by transform, and only the first match is removed.
        foreach(RadarItemView i in _instance.items){
            if(i.target == item.transform){
                view = i;
                break;
            }
        }
        if (view != null){
            _instance.items.Remove(view);
            Destroy(view.view.gameObject);
        }
        else
            Debug.LogError("not find element to remove");
    }

    void Awake(){
        _instance = this;
    }

    // Update is called once per frame
    void Update () {
        transform.localEulerAngles = new Vector3(0, 0, cameras.localEulerAngles.y);
        foreach (RadarItemView view in items)
        {
            Vector3 pos = player.InverseTransformPoint(view.target.position);
            pos = new Vector3(pos.x, pos.z);
            view.view.localPosition = pos * scale;
            // Reading material gives each dot its own material instance, so color changes stay per
            // dot; the dot is red while the target renderer is drawn by any camera and gray
            // otherwise.
            view.view.GetComponent<Renderer>().material.color = view.renderer.isVisible ? inVision : notInVision;
        }
	}
}

/// <summary>
/// Pairs a radar dot with the transform it tracks and the renderer whose visibility picks its
/// color.
/// </summary>
public class RadarItemView
{
    public Transform view;
    public Transform target;
    public Renderer renderer;
}
