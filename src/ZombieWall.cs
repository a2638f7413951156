using UnityEngine;
using System.Collections;

public class ZombieWall : MonoBehaviour
{
    private Animator _animator;
    // Use this for initialization
    void Start()
    {
        _animator = transform.GetComponent<Animator>();

        StartCoroutine(GetEnough());
    }

    IEnumerator GetEnough()
    {
        // The float overload picks from 1 to 15 seconds. Each wait starts a fresh coroutine, so
        // the trigger repeats as long as the object is active.
        yield return new WaitForSeconds(Random.Range(1,15f));

        _animator.SetTrigger("nothungry");
        StartCoroutine(GetEnough());

    }

    // Update is called once per frame
    void Update()
    {
    }
}
