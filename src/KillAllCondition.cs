/*
 * Once started, polls the stage's waves every UpdateTime seconds. It ends the condition when every
 * wave has all its zombies dead and a count below 1.
 */
using UnityEngine;

public class KillAllCondition : ConditionState {

	private float _updateTimer;
	private bool work;
	public float UpdateTime = 0.5f;
	public StageController stageCont;
	// Use this for initialization
	void Start () 
	{
		// The timer starts at 0, so the first check runs on the first frame after StartCondition.
		_updateTimer = 0;
		work = false;
	}
	
	public override void StartCondition()
	{
		work = true;
	}
	
	void CheckDeads()
	{
		bool anyWavePending = false;
		foreach(StageTriggerWave wave in stageCont.ztwList)
		{
			if(wave.zombieList.Count != wave.deadZombie || wave.count >= 1)
			{
				anyWavePending = true;
				break;
			}
		}
		// An empty wave list counts as all cleared and ends the condition on the first check.
		_open = !anyWavePending;
		work = anyWavePending;
		if(!work)
		{
			Debug.Log("End ");
			EndCondition();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(work)
		{
			_updateTimer -= Time.deltaTime;
			if(_updateTimer < 0)
			{
				_updateTimer = UpdateTime;
				CheckDeads();
			}
		}
	}
}
