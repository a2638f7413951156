/*
 * Destroys its object once the agent inside it is more than 20 units from the player's direction
 * object. Start caches both transforms, then a coroutine measures the gap every 0.4 seconds and
 * restarts itself until the object goes.
 */
using UnityEngine;
using System.Collections;

public class DestroyfromBigDistance : MonoBehaviour {

    private Transform player;
    private Transform myTransform;

    // Use this for initialization
    void Start()
    {
        player = PlayerHero.instance.GetComponent<MoveController>().dirrectionObject.transform;
        myTransform = gameObject.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().transform;
        StartCoroutine(checkDistance());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator checkDistance()
    {
        yield return new WaitForSeconds(0.4f);
        float dst = Vector3.Distance(myTransform.position, player.position);
        if (dst > 20)
        {
            Object.Destroy(this.gameObject);
        }
        StartCoroutine(checkDistance());
    }
}
