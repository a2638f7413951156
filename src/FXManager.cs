/*
 * Spawns blood splashes for hits. Awake stores the latest instance in a static field.
 * MakeRandomBlood copies a random particle prefab at the hit point and parents it to the hit
 * transform so it follows. The coroutine then stops emission after effectLength seconds and waits
 * 1.1 times the start lifetime so live particles fade before the object is destroyed; each null
 * check covers the effect being destroyed meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FXManager : MonoBehaviour {

    public static FXManager instance;

    public List<ParticleSystem> splates = new List<ParticleSystem>();

    public float effectLength = 1.0f;

    void Awake()
    {
        instance = this;
    }

    public void MakeRandomBlood(Transform tr, Vector3 pnt)
    {
        // Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // picked; an empty list throws here.
        var ef = (ParticleSystem)Instantiate(splates[UnityEngine.Random.Range(0, splates.Count)]);
        ef.transform.position = pnt;

        ef.transform.parent = tr;
        StartCoroutine(destroyAfterTime(effectLength, ef));
    }

    IEnumerator destroyAfterTime(float time, ParticleSystem toDestroy )
    {
        yield return new WaitForSeconds(time);
        if(toDestroy != null)
        {
            toDestroy.enableEmission = false;
        }

        if (toDestroy != null)
        {
            yield return new WaitForSeconds(toDestroy.startLifetime * 1.1f);

            if (toDestroy != null)
            {
                Destroy(toDestroy.gameObject);
            }
        }
    }
}
