/*
 * A trigger that, when a collider tagged Player enters, activates every object in objectOn and
 * then destroys itself.
 */
using UnityEngine;

public class ZombieOn : MonoBehaviour {

   public GameObject[] objectOn;


    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {

            foreach (GameObject go in objectOn)
            { 
                go.SetActive(true);
            }
            Destroy(gameObject);
        }
    }
}
