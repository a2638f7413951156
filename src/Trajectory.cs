/*
 * Each frame draws a predicted ballistic path from this object along forward times power, into a
 * LineRenderer that Start adds.
 */
using UnityEngine;

public class Trajectory : MonoBehaviour
{
    public int lengthOfLineRenderer = 20;
    LineRenderer lineRenderer;
    public Color c1 = Color.yellow;
    public Color c2 = Color.red;
    public float power = 1f;

    void Update()
    {
        DrawTraject(this.transform.position, this.transform.forward * power);
    }

    void Start()
    {
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = new Material(Shader.Find("Mobile/Particles/Additive"));
        lineRenderer.SetColors(c1, c2);
        lineRenderer.SetWidth(0.2f, 0.2f);
        lineRenderer.SetVertexCount(lengthOfLineRenderer);
    }

    void DrawTraject(Vector3 startPos, Vector3 startVelocity)
    {
        Vector3 partPos = startPos;
        Vector3 partVel = startVelocity;

        // Steps the path with fixedDeltaTime, updating velocity before position; 20 points at 0.02
        // s each cover 0.38 s of flight.
        for (int i = 0; i < lengthOfLineRenderer; i++)
        {
            lineRenderer.SetPosition(i, partPos);
            partVel += Physics.gravity * Time.fixedDeltaTime;
            partPos += partVel * Time.fixedDeltaTime;
        }
    }

    float _initTimer = 0f;

}
