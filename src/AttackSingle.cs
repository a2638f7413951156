/*
 * Moves the object along direction each frame, destroys it five seconds after Start, and logs the
 * name of anything it triggers against.
 */
using UnityEngine;
using UnityStandardAssets.CinematicEffects;

public class AttackSingle : MonoBehaviour {
    public Vector3 direction;
    public bool wave = false;
    float bornTime;

    // Use this for initialization
    void Start()
    {
        bornTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is 15 times the length of direction, so (0,0,2) moves 30 units per second.
        transform.position += 15 * direction * Time.deltaTime;

        if (Time.time - bornTime > 5.0f)
        {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name);

    }
}
