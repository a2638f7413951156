/*
 * Ends a level when the player reaches this exit and no zombie agent is nearby. The first trigger
 * entry by an object tagged Player starts a check that repeats every 0.3 seconds. Each pass counts
 * zombies that have SimpleAI and a NavMeshAgent within the sphere collider's radius. Once the
 * player is inside with none around, it sets the finish flag when finishLevel is set, loads the
 * hideout and sends a LevelFinish analytics event.
 */
using UnityEngine;
using System.Collections;
using Assets.SyranexAPI.Scripts;
using Assets.SyranexAPI.Scripts.Analytics;
using System.Runtime.CompilerServices;

public class ExitToHideOut : MonoBehaviour
{
    Transform player;
    float Radius = 20f;
    public bool finishLevel;
    bool once;//чтоб проверялся триггер 1 раз
    void Start()
    {
        player = PlayerHero.instance.GetComponent<MoveController>().dirrectionObject.transform;
        // The collider's local radius is used as is, so the object's scale does not enter the
        // distance checks.
        Radius = transform.GetComponent<SphereCollider>().radius;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player" && !once)
        {
            once = true;
            StartCoroutine(checkEnd());
        }
    }

    IEnumerator checkEnd()
    {
		Debug.Log ("start checkEnd");
        yield return new WaitForSeconds(0.3f);
        GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
        int zmbCount = 0;
        foreach (var zmb in zombies)//проверяем, нет ли рядом зомби
        {
            if (zmb.GetComponent<SimpleAI>() == null)
            {
                continue;
            }
            if (zmb.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>() == null)
            {
                continue;
            }
            if (Vector3.Distance(transform.position, zmb.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().transform.position) < Radius)
            {
                zmbCount++;
            }
        }

        if (Vector3.Distance(transform.position, player.position) < Radius && zmbCount <= 0)
        {
            if (finishLevel)
            {
                GameConfig.finishLevel = true;
            }
            Loader.LoadHideout();

            // Fields are the scene name, the outcome, an empty field, and the seconds since the
            // player's level start time.
            string[] levelEnd = {Application.loadedLevelName, "Success", "", (Time.time - PlayerHero.instance.startLevelTime).ToString()};

            SyranexAPIEvents.Instance.SendCustomEvent(SyranexAPIEvents.EventType.LevelFinish, levelEnd, "");
        }

        StartCoroutine(checkEnd());
    }
}
