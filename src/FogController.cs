/*
 * Sets the scene fog density from where the player stands between this object and otherPoint. Fog
 * is thicker near the middle of that span and thinner near either end. Start measures the span
 * once, and Update checks that the player is in range before it recomputes the density.
 */
using UnityEngine;

public class FogController : MonoBehaviour {

	public Transform otherPoint;
	private float distanceBig;
	private Transform player;
	private bool inRange;
	public float minCoef;
	public float maxCoef;
	// Use this for initialization
	void Start () {
		distanceBig = Vector3.Distance(transform.position, otherPoint.transform.position);
		player = PlayerHero.instance.transform;
	}
	
	// Update is called once per frame
	void Update () {
		checkInRange();
		if(inRange){
			float dist = Vector3.Distance(player.position, otherPoint.transform.position);
			makeFogCoeff(dist);
		}
	}

	void makeFogCoeff(float dist){
		// Example: a span of 20 and a dist of 16 give 0.8, which folds to 0.2, so the density is
		// minCoef plus 0.75 of the gap to maxCoef.
		float coeff = dist / distanceBig;
		if(coeff > 0.5f)
			coeff = 1 - coeff;
		if(coeff > 0.25f)
			RenderSettings.fogDensity = maxCoef;
		if(coeff < 0.05f)
			RenderSettings.fogDensity = minCoef;
		if(coeff >= 0.05f && coeff <= 0.25f){
			RenderSettings.fogDensity = Mathf.Min(((coeff - 0.05f) / 0.2f) * (maxCoef - minCoef) + minCoef, maxCoef);
		}
	}

	private void checkInRange(){
		// The player counts as in range only within the span of both points; outside it, the last
		// density that was set stays in place.
		inRange = true;
		if(Vector3.Distance(player.position, otherPoint.transform.position) > distanceBig)
			inRange = false;
		if(Vector3.Distance(player.position, transform.position) > distanceBig)
			inRange = false;

	}
}
