/*
 * Draws a radial fill of a unit square whose swept angle follows range. Range 0..1 maps to 0..360
 * degrees, counted from the top middle along the outline in points. Update rebuilds the mesh only
 * when range changes. changeMesh fans triangles out from a hub at the bottom middle to every
 * outline point already passed, and to an end point that findPointRad and findUVPointRad
 * interpolate along the current edge.
 */
using UnityEngine;

public class ScrollRadialImage : MonoBehaviour
{
	private float _range;
	[Range(0, 1)]
	public float range;
	
	private Mesh viewedModel;
	/// <summary>
	/// Sweep angles at which the outline reaches each entry of points and uvs; the three arrays run
	/// in step.
	/// </summary>
	private float[] angles = new float[6] {0, 45, 135, 225, 315, 360};
	// точки квадрата
	private Vector3[] points = new Vector3[6]
	{
		new Vector3(0, 0.5f, 0),
		new Vector3(0.5f, 0.5f, 0),
		new Vector3(0.5f, -0.5f, 0),
		new Vector3 (-0.5f, -0.5f, 0),
		new Vector3 (-0.5f, 0.5f, 0),
		new Vector3 (0, 0.5f, 0)
	};
	
	private Vector2[] uvs = new Vector2[6]
	{
		new Vector2(0.5f, 1),
		new Vector2 (1, 1),
		new Vector2 (1, 0),
		new Vector2(0, 0),
		new Vector2(0, 1),
		new Vector2 (0.5f, 1)	
	};

	private float _lastRange;

	void Update ()
	{
		// Rebuilding only on change leaves the mesh alone on frames when range holds still.
		if (_lastRange != range) {

			setNewRange ();

		}
		_lastRange = range;
	}
	// Use this for initialization
	void Start ()
	{
		_lastRange = range;
		MeshFilter mf = (MeshFilter)gameObject.GetComponent("MeshFilter");
		viewedModel = mf.mesh;

		changeMesh();
	}
	
	private int lastCount;


	
	public void setNewRange ()
	{

		changeMesh();
	}
	
	private void changeMesh()
	{
		float newRange = range * 360;
		// The outline points before the sweep's end: range 0.5 gives 180 degrees and count 3 (the
		// top middle and the corners at 45 and 135).
		int count = System.Array.FindAll(angles, a => a < newRange).Length;
		// A new count is a new shape; the old triangles must not point past the new vertices.
		if (count != lastCount) {
			viewedModel.Clear();
		}
	
		// если одно деление - отрисовываем один треугольник
		if (count == 1) {
			Vector3[] vertices = new Vector3[3];
			vertices[0] = new Vector3 (0,-0.5f,0);
			vertices[1] = points[0];
			vertices[2] = findPointRad(newRange);
			viewedModel.vertices = vertices;

			Vector2[] newUVs=new Vector2[3];
			newUVs[0] = new Vector2(0.5f, 0);
			newUVs[1] = uvs[0];
			newUVs[2] = findUVPointRad(newRange);
			viewedModel.uv = newUVs;
			
			int[] triangles = new int[3];
			triangles[0] = 0;
			triangles[1] = 1;
			triangles[2] = 2;
			
			viewedModel.triangles = triangles;
		}
	
		else if (count > 1) {

			float rest = newRange % 60;
			// Index 0 is the hub, 1..count are the outline points passed, count+1 is the sweep's
			// end and count+2 is the top middle. Range 0.5 gives count 3 and an end point of (0,
			// -0.5), halfway along the bottom edge.
			Vector3[] vertices = new Vector3[count + 3];
			vertices[0] = new Vector3 (0, -0.5f, 0);
			for (int i = 0; i < count; i++) {
				
				vertices[i + 1] = points[i];
			}
			
			vertices[count + 1] = findPointRad(newRange);
			vertices[count + 2] = new Vector3(0, 0.5f, 0);
		
			viewedModel.vertices = vertices;
			
			Vector2[] newUVs;

			// With an unchanged count the mesh already holds count+3 UVs, so only the end point's
			// UV is replaced.
			if(count!=lastCount){
                    newUVs = new Vector2[count + 3];

				newUVs [0] = new Vector2 (0.5f, 0);
				for (int i = 0; i < count; i++)
					newUVs [i + 1] = uvs [i];
				newUVs [count + 1] = findUVPointRad (newRange);
				
				newUVs [count + 2] = new Vector2 (0.5f, 1);
			}else
			{
				newUVs = viewedModel.uv;
				newUVs[count + 1] = findUVPointRad(newRange);
			}
			
			// count triangles join each outline point to the next, with the last reaching the end
			// point. One more triangle joins the hub, the top middle and the end point.
			int[] triangles = new int[(count + 1) * 3];
			for (int i = 0; i < count; i++) {
				triangles[i * 3] = 0;
				triangles[i * 3 + 1] = i + 1;
				triangles[i * 3 + 2] = i + 2;
			}
			
			triangles[count * 3] = 0;
			triangles[count * 3 + 1] = count + 2;
			triangles[count * 3 + 2] = count + 1;
			
			viewedModel.triangles = triangles;
			
			viewedModel.uv = newUVs;
		}
		else {
			// At 0 degrees the mesh is emptied and nothing is drawn.
			Vector3[] vertices = new Vector3[0];
			viewedModel.vertices = vertices;
		}

		// Kept so the next call can tell whether the vertex layout changed.
		lastCount = count;
	}
	
	private Vector3 findPointRad(float angle)
	{
		// 0 and 360 both give the top middle.
		if (angle >= 360 || angle <= 0) {
			return new Vector3(0, 0.5f, 0);
		}
		
		Vector3 p1 = Vector3.zero;
		Vector3 p2 = Vector3.zero;

		float a1 = 0;
		float a2 = 0;
		// angle is above 0 here, so angles[0] never matches and i-1 stays in range. For 90
		// degrees, 135 matches at i=2, and 90 lies halfway from (0.5, 0.5) to (0.5, -0.5), giving
		// (0.5, 0).
		for (int i =0; i<6 ;i++ ) {
			if (angles[i] >= angle) {
				p1 = points[i-1];
				p2 = points[i];
				
				a1 = angles[i] - angles[i-1];
				a2 = angle - angles[i-1];
				
				break;
			}
		}
		float coef = a2/a1;
	
			return (p2-p1)*coef + p1;
		
	}
	
	private Vector2 findUVPointRad(float angle)
	{
		if (angle >= 360 || angle <= 0) {
			return new Vector2(0.5f, 1);
		}

		Vector2 p1 = Vector2.zero;
		Vector2 p2 = Vector2.zero;
		

		
		float a1 = 0;
		float a2 = 0;
		
		// Same interpolation over uvs: 90 degrees gives halfway from (1, 1) to (1, 0), which is
		// (1, 0.5).
		for (int i =0; i<6 ;i++ ) {
			if (angles[i] >= angle) {
				p1 = uvs[i-1];
				p2 = uvs[i];
				
				a1 = angles[i] - angles[i-1];
				a2 = angle - angles[i-1];
				
				break;
			}
		}
		
		float coef = a2/a1;
		
			return (p2-p1)*coef+p1;
		
	}
}
