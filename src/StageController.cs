/*
 * Controls one stage's zombie waves: Awake picks the first enabled ConditionState as
 * moveCondition, and Start points each wave back at this controller. Activate adds up the waves'
 * counts into countTokill, subscribes CountZombieKill to each wave's sController, and starts the
 * waves. OnDestroy removes those subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageController : MonoBehaviour
{
	private static UnityEngine.AI.NavMeshAgent _agent;

	public StageController next;

	public bool endPoint = false;
	public bool generatefromActivate = false;
	public Transform destination;
	
	public List<StageTriggerWave> ztwList;

	public bool stopAllZombies = false;

	public bool HideOutAfter = false;
	public float waitTime = 0;

	public TextMesh waitTimerLabel;

	public bool conditionOnActivate = true;

	public ConditionState moveCondition = null;

	public float defaultSpeed = 1;
	public float superSpeed = 3;
	public float speedUpTime = 1;
	public float speedSlowTime = 1;

	public float zombieSpeedUpTime = 4;
	public float zombieSpeedUpRestoreTime = 4;

	public float zombieScanRadius = 2;
	public float zombieScanTime = 1;

	private bool _stopZombies = false;

	private float _waitTimer;
	private float _zombieScanTimer = 1;

	/// <summary>
	/// Stores the agent in a static field that every controller shares.
	/// </summary>
	public static void SetPlayerAgent (UnityEngine.AI.NavMeshAgent a)
	{
		_agent = a;
	}

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere (transform.position, 0.5f);
	}

	private bool moved = false;

	private int countTokill = 0;

	public int zombiesToCreate = 1;
	
	public void checkDeath ()
	{
	}
	
	public void Activate ()
	{
		enabled = true;
		if (ztwList.Count > 0) {
			foreach (StageTriggerWave ztw in ztwList) {
				// A second Activate adds the counts again and subscribes CountZombieKill a second
				// time.
				countTokill+=(int)ztw.count;
				ztw.sController += CountZombieKill;
			}
			
			int sharingWaves=0;
			foreach(StageTriggerWave ztw in ztwList)
			{
				if(!ztw.myCountOfZombie)
					sharingWaves++;
			}
			
			// zombiesToCreate is split by integer division among waves that lack their own count,
			// so 10 over 3 waves gives 3 each. Waves with myCountOfZombie keep their own count and
			// only start breeding.
			int zombiesPerWave=0;
			if(sharingWaves!=0)
				zombiesPerWave = zombiesToCreate/sharingWaves;
			foreach (StageTriggerWave ztw in ztwList) {
				if(!ztw.myCountOfZombie)
					ztw.Activate (zombiesPerWave);
				else
					ztw.bornZombies=true;
			}
		}
	}
	
	public void CountZombieKill ()
	{
		countTokill--;
	}


	private void Awake ()
	{
		List<ConditionState> cs_list = new List<ConditionState> (transform.GetComponents<ConditionState> ());
		Debug.Log (gameObject.name + cs_list.Count);
		bool find = true;
		foreach (ConditionState cs in cs_list) {
			// Only enabled conditions count; a second enabled one is logged as an error and
			// skipped. With none enabled, moveCondition keeps its inspector value.
			if (cs.enabled) {
				if (find) {
					moveCondition=cs;
					find=false;
				} else {
					Debug.LogError(gameObject.name+" has more than one active condition");
				}
			}
		}

	}
	
	// Use this for initialization
	void Start ()
	{
		foreach (StageTriggerWave ztw in ztwList) {
			ztw.rootStageController = this;
		}

		_zombieScanTimer = zombieScanTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	private void OnDestroy ()
	{
		foreach (StageTriggerWave ztw in ztwList) {
			ztw.sController -= CountZombieKill;
		}
	}
}
