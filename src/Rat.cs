/*
 * Drives a wandering rat that walks the NavMesh between random holes under holes_rooms, sniffs now
 * and then, and flees to a distant hole when a shot lands nearby. A static last-shot position is
 * shared by all rats, and each rat compares it with its own copy every frame to spot new shots.
 * Dying swaps the animated model for physics parts flung away from the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using System.Collections.Generic;

public class Rat : MonoBehaviour, IFireable
{
    NavMeshAgent nvAgent;
    public Rigidbody[] RatParts;
    public GameObject animatedRat;
    private List<Transform> points;
    /// <summary>
    /// Shared by every Rat. It starts at the origin, equal to each LocalLastShoot, so nothing
    /// reacts until a shot changes it.
    /// </summary>
    private static Vector3 GlobalLastShoot;
    Vector3 LocalLastShoot;
    /// <summary>
    /// Stays true until the first RunRat delay ends, and EscapeRat does nothing while it is true.
    /// </summary>
    bool newRat = true;
    /// <summary>
    /// True during RunRat's delay, so Update does not start a second RunRat on every frame after
    /// arrival.
    /// </summary>
    bool waiting;
    bool walk;
    void Awake()
    {
        nvAgent = transform.GetComponent<NavMeshAgent>();
        if (nvAgent == null)
        {
            Debug.LogError("Error - not found nvAgent");
        }
    }
	// Use this for initialization
	void Start ()
	{
	    var houlesGroup = GameObject.Find("holes_rooms");
        points = new List<Transform>();
	    for (int i = 0; i < houlesGroup.transform.childCount; i++)
	    {
            points.Add(houlesGroup.transform.GetChild(i));
	    }
        nvAgent.enabled = false;
        nvAgent.enabled = true;

	   
        StartCoroutine(RunRat());
	    StartCoroutine(WaitSomeTime());
	}
	
	// Update is called once per frame
	void Update () {
	    if (nvAgent.enabled)
	    {
	        // Once within 1 unit of its destination, the rat picks a random hole after a 1 to 2.5
	        // second pause.
	        if (!waiting)
                if (Vector3.Distance(nvAgent.destination, transform.position) < 1f)
	                StartCoroutine(RunRat());


	        if (GlobalLastShoot != LocalLastShoot)
	        {
	            LocalLastShoot = GlobalLastShoot;
	            const float radius = 10f;
	            // A shot within 10 units makes the rat flee to a hole more than 20 units from the
	            // shot.
	            if (Vector3.Distance(transform.position, LocalLastShoot) < radius)
	                EscapeRat(2f*radius);
	        }
	    }
    }
    private void EscapeRat(float radius)
    {
        if (newRat) return;
        animatedRat.GetComponent<Animation>().Play("run");
        walk = false;
        List<Transform> ndests = new List<Transform>();
        foreach (var trans in points)
        {
            if (Vector3.Distance(LocalLastShoot, trans.position) > radius) 
                ndests.Add(trans);
        }
        // With every hole near the shot the rat runs to any of them.
        if (ndests.Count == 0)
            ndests.AddRange(points);

        nvAgent.SetDestination(ndests[Random.Range(0, ndests.Count)].position);
        nvAgent.speed = 3f;
    }
    IEnumerator RunRat()
    {
        waiting = true;
        yield return new WaitForSeconds(Random.Range(1f, 2.5f));
        newRat = false;
        animatedRat.GetComponent<Animation>().Play("walk");
        walk = true;

        waiting = false;
        nvAgent.speed = 1f;
        nvAgent.SetDestination(points[Random.Range(0, points.Count)].position);
    }
    IEnumerator WaitSomeTime()
    {
        // The int overload gives whole seconds from 15 to 34, and the coroutine restarts itself
        // until the object is destroyed.
        yield return new WaitForSeconds(Random.Range(15,35));
        if (walk)
        {
        if (animatedRat != null)
            animatedRat.GetComponent<Animation>().Play("sniffC");
        nvAgent.speed = 0f;
        
        yield return new WaitForSeconds(Random.Range(1f, 2f));
        if (animatedRat != null)
            animatedRat.GetComponent<Animation>().Play("walk");
        nvAgent.speed = 2f;
        }
        StartCoroutine(WaitSomeTime());
    }
    void OnMouseDown()
    {
		GlobalLastShoot = transform.position;
        Dead();
    }

    public void OnFire(SimpleWeapon wpn, RaycastHit hit)
    {
        FXManager.instance.MakeRandomBlood(transform, hit.point);
        GlobalLastShoot = transform.position;
        Dead();
    }

    private void Dead()
    {
        SelfDestruct s = gameObject.AddComponent<SelfDestruct>();
        s.liveTime = 5f;
        nvAgent.enabled = false;
        GetComponent<Collider>().enabled = false;

        // Points away from the player, tilted up and scaled by 150: a rat due east of the player
        // gives (1,0,0)+(0,1,0), so the force is (150,150,0).
        var dir = ((transform.position - PlayerHero.instance.transform.position).normalized + Vector3.up) * 150;
        Destroy(animatedRat);

        var bodyParts = RatParts;
        foreach (var part in bodyParts)
        {
            part.gameObject.SetActive(true);
        }
        for (var i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].GetComponent<Collider>().isTrigger = false;
            bodyParts[i].isKinematic = false;
            bodyParts[i].AddForceAtPosition(dir, transform.position + Random.onUnitSphere);
        }
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<HitArea>())
        {
            SimpleAI simple = null;
            bool searchDone = false;

            var t = collider.transform;
            // Walks up the parent chain from the hit area until a SimpleAI is found or the root is
            // passed.
            while (!searchDone)
            {
                t = t.parent;
                if (t == null)
                {
                    searchDone = true;
                }
                else
                {
                    simple = t.GetComponent<SimpleAI>();
                    if (simple != null)
                        searchDone = true;
                }
                
            }
            if (simple != null)
            {
                // About a 30 percent chance per contact that the zombie gets upZombie and takes
                // the rat as its Target.
                if (Random.value < 0.3f)
                {
                    simple.upZombie(transform);
                    simple.Target = transform;

                }
            }
        }
    }
}
