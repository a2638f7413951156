/*
 * Keeps the number of rats at a target. Every 10 seconds it drops destroyed rats from AllRats,
 * then spawns RatPrefab copies at random spawn points, parented to this object, until the count is
 * reached.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

public class RatController : MonoBehaviour
{
    public List<Rat> AllRats;
    public List<Transform> spawnPoints;
    public int RatsCount;
    public GameObject RatPrefab;
    float yUpNavMesh, yUp;
    // Use this for initialization
    void Start()
    {
        if (AllRats == null) return;
        // The target is never below the number of rats placed at start.
        RatsCount = Mathf.Max(RatsCount, AllRats.Count);
        StartCoroutine(checkRatCounts());
    }
    
    // Update is called once per frame
	void Update()
    {
    }
    IEnumerator checkRatCounts()
    {
        yield return new WaitForSeconds(10f);
        var aliveRats = new List<Rat>();
        foreach (var rat in AllRats)
        {
            // Destroyed rats compare equal to null under Unity's object equality, so they are
            // dropped here.
            if (rat == null)
                continue;
            aliveRats.Add(rat);
        }
        AllRats = aliveRats;
        if (AllRats.Count < RatsCount)
        {
            // For example, RatsCount 6 with 4 surviving rats spawns 2.
            var needAdd = RatsCount - AllRats.Count;
            for (int i = 0; i < needAdd; i++)
            {
                GameObject instRat = Instantiate(RatPrefab);
                instRat.transform.position = spawnPoints[Random.Range(0, spawnPoints.Count)].position;
                instRat.transform.parent = transform;
                AllRats.Add(instRat.GetComponent<Rat>());
            }
        }
        StartCoroutine(checkRatCounts());
    }
}
