/*
 * Checks what this object can see every checkTime seconds. Colliders in viewMask within
 * fieldOfViewRadius pass if their tag is in interestedTags and they lie within fieldOfViewRange
 * degrees of forward. A candidate counts as seen only if a ray toward it hits that collider first.
 * Each seen collider gets OnView with this object. Then target and every entry of targetList
 * receive methodName with the seen list, which may be empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewAction : MonoBehaviour {

	public GameObject target = null;

	public List<GameObject> targetList = new List<GameObject>();
	public List<string> interestedTags = new List<string>();

	public string methodName = "ViewAct";

	public float fieldOfViewRange =10; 
	public float fieldOfViewRadius=2;

	public LayerMask viewMask;

	public float checkTime = 1 ;
	private float _checkTimer ;

	void Awake()
	{
		_checkTimer = checkTime;
	}

	void Update () {

		_checkTimer -= Time.deltaTime;
		
		if (_checkTimer <= 0)
		{
			
			_checkTimer = checkTime;
			
			List<Collider> viewed = new List<Collider>();

			List<Collider> _forraycast = new List<Collider>();

			var ovs = Physics.OverlapSphere(transform.position, fieldOfViewRadius, viewMask);
			
			// An empty interestedTags list lets every tag through.
			bool noTags = (interestedTags.Count == 0);

			foreach (var o in ovs) {
				if(!noTags && !interestedTags.Contains(o.tag))
					continue;
				//cheking angle 
				Vector3 between = o.transform.position - transform.position;

				// fieldOfViewRange is measured either side of forward: at 10, the cone is 20
				// degrees wide.
				if(Vector3.Angle(between,transform.forward)<fieldOfViewRange){
					_forraycast.Add(o);

				}

			}

			foreach (var o in _forraycast) {

				RaycastHit hit;


				
				bool hasHit = Physics.Raycast(new Ray(transform.position, (o.transform.position-transform.position).normalized),out hit,fieldOfViewRadius,viewMask);

				// Any nearer collider in viewMask along the ray blocks the view, and so does a
				// candidate beyond fieldOfViewRadius along the ray.
				if(hasHit && hit.collider == o)
				{
					Debug.DrawLine(transform.position,o.transform.position);

					viewed.Add(o);


					o.SendMessage("OnView",this.gameObject,SendMessageOptions.DontRequireReceiver);
				}

			}

			if(target!=null)
				target.SendMessage(methodName,viewed,SendMessageOptions.DontRequireReceiver);

			foreach (var item in targetList) {
				item.SendMessage(methodName,viewed,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
