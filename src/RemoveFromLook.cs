/*
 * Removes a zombie body once it is out of the player's view or far away, sometimes replacing it.
 * Every 0.4 seconds it takes the distance and the angle from the player's facing to the agent. The
 * object is destroyed when it is beyond 10 units behind the player (angle over 90) or beyond 20
 * units anywhere. In about one case in three, a random prefab from the parent's StageTriggerWave
 * then spawns at the agent's position.
 */
using UnityEngine;
using System.Collections;

public class RemoveFromLook : MonoBehaviour {

    private Transform player;
    private Transform myTransform;

    // Use this for initialization
	void Start ()
	{
	    player = PlayerHero.instance.GetComponent<MoveController>().dirrectionObject.transform;
        myTransform = gameObject.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().transform;
        StartCoroutine(checkZombieBody());
	}

    IEnumerator checkZombieBody()
    {
        yield return new WaitForSeconds(0.4f);
        float ang = Vector3.Angle(player.forward, (myTransform.position - player.position).normalized);
        float dst = Vector3.Distance(myTransform.position, player.position);
        if ((ang > 90 && dst > 10) || dst > 20)
        {
            if (Random.value > 0.66f)
            {
                makeNewZombie();
            }
            Object.Destroy(this.gameObject);
        }
        else
        {
            StartCoroutine(checkZombieBody());
        }
    }

    IEnumerator forCheck()
    {
        yield return new WaitForSeconds(1.0f);
        Object.Destroy(this.gameObject);
    }

    void makeNewZombie()
    {
        var parent = transform.parent;
        var prefabs = parent.GetComponent<StageTriggerWave>().ZombiePrefab;
        var prefab = prefabs[Random.Range(0, prefabs.Count)];
        var newZ = (GameObject)Object.Instantiate(prefab);
        newZ.transform.parent = parent;
        newZ.transform.position = myTransform.position;
        // About half of the replacements start aggressive, with the player as their target.
        if (Random.value > 0.5f)
        {
            newZ.GetComponent<SimpleAI>().Target = PlayerHero.instance.transform;
            newZ.GetComponent<SimpleAI>().setAgressive(true);
        }
    }
}
