using UnityEngine;

public class ShowPath : MonoBehaviour {

	Vector2[] UVs = new Vector2[3] {
		new Vector2(0, 0),
		new Vector2(1, 0),
		new Vector2(0.5f, 1)
	};
	
	int[] triangles = new int[3] { 0, 1, 2 };

	private Vector3 newPoint;

	private Vector3 pointl;
	private Vector3 pointr;
	public Vector3 pointc;

	public GameObject aim ;

	public Transform camera;

	private Mesh viewedModel;

	// Use this for initialization
	void Start () {
		MeshFilter mf = (MeshFilter)gameObject.GetComponent("MeshFilter");
		viewedModel = mf.mesh;
	}

	float dist = 0.2f;
	private Vector3 lastPoint ;

	// Update is called once per frame
	void Update () {
		RemakeMesh ();
	}
	
	/// <summary>
	/// Casts backward from the aim object and, at the nearest Ground hit, rebuilds a flat arrow
	/// triangle pointing from here to the hit.
	/// </summary>
	void RemakeMesh() {
		Ray ray = new Ray (aim.transform.position, -aim.transform.forward);

		// RaycastAll returns hits in no set order; nearest first.
		RaycastHit[] hits = Physics.RaycastAll(ray);
		System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		foreach (var hit in hits) {
			if(hit.transform.tag=="Ground"){

				// Rebuilds only after the hit moves more than 0.2 units, or on the first hit while
				// lastPoint is still zero.
				if(Vector3.Distance(lastPoint,hit.point)>dist || lastPoint == Vector3.zero)
				{
					Debug.Log(hit.point);

					pointc = (hit.point - transform.position) ;

					// Flattened to the horizontal plane so the arrow lies flat.
					pointc = new Vector3(pointc.x,0,pointc.z);

					// Left and right base points are perpendicular to the direction, one unit out
					// each side.
					pointl = new Vector3(-pointc.z,0,pointc.x).normalized*1f;
					pointr = new Vector3( pointc.z,0, -pointc.x).normalized*1f;
					
								
					Vector3[] vertices = new Vector3[3];
					vertices[0] = pointl;
					vertices[1] = pointr;
					vertices[2] = pointc;
					
					viewedModel.vertices = vertices;
					
					
					
					viewedModel.triangles = triangles;
					viewedModel.uv = UVs;
					viewedModel.RecalculateBounds();

					lastPoint = hit.point;
				}
				break;
			}
		}
	}
	/// <summary>
	/// World position of the arrow tip.
	/// </summary>
	public Vector3 myPoint ()
	{
		return pointc + transform.position;
	}

}
