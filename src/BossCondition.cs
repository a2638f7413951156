using UnityEngine;

/// <summary>
/// Condition that stays open until KillBoss is called.
/// </summary>
public class BossCondition : ConditionState
{
    public static BossCondition inst;
    public bool work;
	// Use this for initialization
	void Start () {
        inst = this;
	}
	
    public override void StartCondition()
    {
        work = true;
    }

    public void KillBoss()
    {
        work = false;
        // Opens the condition before ending it.
        _open = true;
        EndCondition();
    }

	// Update is called once per frame
	void Update () {
	
	}
}
