using UnityEngine;

public class ShowBuyWindow : MonoBehaviour
{
    /// <summary>
    /// Marks the trial's level end once the player object, matched by name, enters, then removes
    /// the trigger so this happens only once.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "PlayerPrefab")
        {
            Assets.FibrumAPI.Scripts.FibrumAPI.Instance.SetTrialLevelEndReached();
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
