/*
 * Casts a 30-unit ray forward from this transform every frame and reacts to the nearest hits. The
 * hits are sorted nearest first, and the crosshair is placed at the first hit or at full length.
 * The loop then walks the hits. On an object outside UILayerMask that carries BaseSightTrigger
 * components, it moves focus to those triggers and stops. Otherwise it drops any current focus,
 * calls PlayerHero.instance.Fire for a tag in interestedFireTags, or sends OnView for a tag in
 * interestedViewTags. It stops at the first hit that matches a tag. gizmoColor records which case
 * won, for the editor line.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class FireColliderSystem : MonoBehaviour
{
	/// <summary>
	/// The object whose sight triggers currently hold focus, or null when none does.
	/// </summary>
	private GameObject lastActivatedObject = null;

	public LayerMask RaycastLayermask;
	public LayerMask ShootingLayerMask;
	public LayerMask UILayerMask;

	public GameObject crosshairGo;

	private float raycastLength = 30;
	private Color gizmoColor = Color.green;
	private bool freshRaycast=false;
	
	public Ray CurrentRaycast { get; private set; }

	public List<string> interestedFireTags = new List<string> ();
	public List<string> interestedViewTags = new List<string> ();

	void OnDrawGizmos ()
	{
		if (freshRaycast) {
			Gizmos.color = gizmoColor;
			Gizmos.DrawLine (CurrentRaycast.origin, CurrentRaycast.origin + CurrentRaycast.direction * raycastLength);
			// Cleared after drawing so the line is drawn once per raycast; CheckRaycast sets it
			// again every frame.
			freshRaycast = false;
		}
	}

	void sendFocusToAllTriggers (BaseSightTrigger[] triggers, bool value)
	{
		if (triggers != null) {
			foreach (var item in triggers) {
				item.Focus = value;
			}
		}
	}

	void sendFocusToAllTriggers (GameObject go, bool value)
	{
		if (go != null)
			sendFocusToAllTriggers (go.GetComponentsInChildren<BaseSightTrigger> (), value);
	}

	void CheckRaycast ()
	{
		Vector3 pos = transform.position;
		CurrentRaycast = new Ray (pos, transform.forward);
		gizmoColor = Color.green;
		RaycastHit[] rhits = Physics.RaycastAll (CurrentRaycast, raycastLength, (int)RaycastLayermask);

		var lhits = new List<RaycastHit> (rhits);

		freshRaycast = true;

		// Nearest first, so focus, firing and the crosshair all go to the closest hit.
		lhits.Sort (delegate(RaycastHit x, RaycastHit y) {

			float dist1 = Vector3.Distance (pos, x.point);
			float dist2 = Vector3.Distance (pos, y.point);

			if (dist1 > dist2)
				return 1;
			else if (dist2 > dist1)
				return -1;
			else
				return 0;

		}
		);

		// With nothing hit, whatever held focus loses it.
		if (lhits.Count < 1) {
			sendFocusToAllTriggers (lastActivatedObject, false);
			lastActivatedObject = null;
		}

		if (crosshairGo != null) {
			if (lhits.Count < 1) {
				SetCrossHair (raycastLength);
			} else {
				SetCrossHair (lhits [0].distance);
			}
		} else
			Debug.LogWarning ("don't set crosshairGo in FireCollSystem");

		foreach (var item in lhits) {

			var go = item.collider.gameObject;

			bool end = false;

			// True only when the object's layer is not in UILayerMask, so sight triggers on
			// UI-layer objects are passed over.
			if (((1 << go.layer) & ~UILayerMask.value) != 0) {

				var allSightTriggers = go.GetComponents<BaseSightTrigger> ();

				if (allSightTriggers != null && allSightTriggers.Length > 0) {
					end = true;
					gizmoColor = Color.magenta;

					// Focus changes only when a different object is hit, so holding the ray on one
					// object does not refocus it every frame.
					if (go != lastActivatedObject) {

						sendFocusToAllTriggers (lastActivatedObject, false);

						sendFocusToAllTriggers (allSightTriggers, true);

						lastActivatedObject = go;

					}
				}

			}

			if (end)
				break;

			// A hit without usable sight triggers clears the current focus before the tag checks
			// run.
			sendFocusToAllTriggers (lastActivatedObject, false);
			lastActivatedObject = null;

			if (interestedFireTags.Contains (go.tag)) {
				gizmoColor = Color.red;

				if (PlayerHero.instance != null)
					PlayerHero.instance.Fire ();

				end = true;
			}

			if (interestedViewTags.Contains (go.tag)) {
				gizmoColor = Color.blue;
				go.SendMessage ("OnView", gameObject, SendMessageOptions.DontRequireReceiver);
				end = true;
			}

			if (end)
				break;
		}
	}

	void Update ()
	{
		CheckRaycast ();
	}

	void SetCrossHair (float dist)
	{
		// Distances below 1 are raised to 1. A hit at 4 units puts the crosshair at local z 4 with
		// scale (4, 4, 1), so width and height grow with depth.
		if (dist < 1)
			dist = 1;
		crosshairGo.transform.localPosition = new Vector3 (0, 0, dist);
		var initSize = 1.0f;
		crosshairGo.transform.localScale = new Vector3 (dist * initSize, dist * initSize, 1);
	}

}
