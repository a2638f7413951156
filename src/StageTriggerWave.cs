/*
 * Spawns zombies for a stage: once bornZombies is set, Update waits out delay and then spawns one
 * zombie every minTime to maxTime seconds while count remains. If the player is dead, it destroys
 * this component. Each zombie's death calls Report, which can raise a count, and DeadZombie, which
 * invokes sController for the owning StageController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageTriggerWave : ZombieTriggerWave
{
	public float zombieSpeed = 3; // скорость перемещения зомби 
	public float minTime = 10; // минимальное время через которое рождается зомби
	public float maxTime = 10; // максимальное время через которое рождается зомби
	public float createOnKill = 2; // Сколько еще рождается зомби при убийстве одного
	public float zombieSpeedOffset=0;
	
	public StageController rootStageController;
	
	public bool followPlayer = true;
	public float delay = 0;
	public bool bornZombies=false;
	public bool myCountOfZombie = false;
	public float maxZombHealth = 0;
	
	private int startCount=0;
	private int instantiatedCount=0;
	
	public void Activate (int cnt)
	{
		count = cnt;
		deadZombie = 0;
		bornZombies=true;
	}
	
	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (transform.position, 1f);
	}

	private float _timer = 0;
	// Update is called once per frame
	private void Update ()
	{
		if (delay < 0) {
			if (PlayerHero.instance.IsDead) {
				Destroy (this);
				return;
			}
			if (_timer > 0) {
				_timer -= Time.deltaTime;
			} else {
				if (((count > 0) && bornZombies)) {
					GenerateZombie ();
					_timer = Random.Range (minTime, maxTime);
				}
			}
		} else if(bornZombies) {
				// delay counts down only after bornZombies is set, so the wave stays idle until
				// Activate or StageController sets it.
				delay -= Time.deltaTime;
		}
	}

	protected override bool GenerateZombie ()
	{
		if(startCount == 0){ startCount = (int)count;}
		if (count < 1)
			return false;
		count--;
		List<float> nodes = new List<float> ();
		float sum = 0;
		foreach(Transform s in StartPoints)
		{
			sum++;
			nodes.Add(sum);
		}
		// Each start point gets a slot of equal width. With 3 points the nodes are 1, 2 and 3, and
		// a pick of 1.4 selects index 1; a pick on a boundary falls into the lower slot.
		float pick = Random.Range(0, sum);
		int index = -1;
		float startValue = 0f;
		int pointIndex = 0;
		while (++index < nodes.Count) {
			float next = nodes[index];
			if ((pick>=startValue) && (pick<=next)) {
				pointIndex = index;
				break;
			}
			startValue = next;
		}
		
		instantiatedCount++;
		// Zombies are spread around a circle of radius 1.6. With startCount 4, the angles step by
		// 90 degrees, and each zombie faces the centre turned 45 degrees.
		float rad = 2*Mathf.PI*(instantiatedCount/(float)startCount);
		Vector3 added = new Vector3(Mathf.Sin(rad),0,Mathf.Cos (rad))*1.6f;
		
		GameObject zombie = (GameObject)Instantiate (ZombiePrefab [Random.Range(0,ZombiePrefab.Count)], transform.position+added, new Quaternion ());

		// DeadZombie removes itself after one call, so the StageController hears each zombie's
		// death once.
		zombie.GetComponent<SimpleAI>().OnDeadEvent+=DeadZombie;
		zombie.transform.forward=-added.normalized;
		zombie.transform.Rotate(Vector3.up,-45);
		
		
		UnityEngine.AI.NavMeshAgent agent = zombie.GetComponent<UnityEngine.AI.NavMeshAgent> ();
		
		zombie.transform.parent = transform;

		SimpleAI zai = zombie.GetComponent<SimpleAI>();
		if (zai != null) {
			zombieList.Add (zai);
			if(followPlayer)
			{
			} else {
				zai.Target = StartPoints[pointIndex];
			}
			zai.OnDeadEvent+=Report;
		}
		return true;
	}

	private void DeadZombie(SimpleAI ai)
	{
		ai.OnDeadEvent -= DeadZombie;
		if(sController != null)
			sController();
	}
	
	protected override IEnumerator GenerateZombieCorotine ()
	{
		yield return null;
	}
	
	private void OnDestroy ()
	{
		
	}
	
	/// <summary>
	/// Сообщает о смерти зомби.
	/// </summary>
	public override void Report (SimpleAI zomb)
	{
		deadZombie++;
		// Only while breeding, each death adds createOnKill to the count of WhoCalling if it is
		// set, otherwise to this wave's count. With createOnKill 2, one kill queues two more
		// spawns.
		if (bornZombies) {
			if (WhoCalling == null) {
				count += createOnKill;
			} else {
				WhoCalling.count += createOnKill;
			}
		}
	}

	public System.Action sController;
	public StageTriggerWave WhoCalling;

	/// <summary>
	/// Switches the wave to following the player and clears every living zombie's target.
	/// </summary>
	public void OnTimerDone()
	{
		followPlayer = true;
		foreach(SimpleAI s in zombieList)
		{
			if(s!=null && (s.gameObject!=null)){
				s.Target = null;
			}
		}
	}

}
