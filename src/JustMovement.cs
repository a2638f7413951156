using UnityEngine;

/// <summary>
/// Moves along dir at speed; turbo adds 10 to speed each second with no limit.
/// </summary>
public class JustMovement : MonoBehaviour
{
	public float speed = 1f;
	public Vector3 dir;
	public bool turbo;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	transform.position += speed * dir *Time.deltaTime;
	if(turbo)
		{
			speed += 10f * Time.deltaTime;
		}		
	}
}
