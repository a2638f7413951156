/*
 * Runs a level as a chain of StageController stages. Init shows the HUD, sends player death and
 * the exit button to Loader.LoadHideout, and starts the player on StageToRunFrom if it is set and
 * differs from FirstStage, otherwise on FirstStage. Each stage sends the player toward its
 * destination, and an optional moveCondition holds the player either before moving
 * (conditionOnActivate) or after arrival. PointArrived stops the player and advances to the next
 * stage unless the stage is an end point. Listed zombie prefabs are spawned out of view and
 * destroyed after 5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGameController : BaseGameController {
	public List<GameObject> zombiesUsed;
	public static SoundController soundController;

	/// <summary>
	/// The first stage
	/// </summary>
	public StageController FirstStage;
	/// <summary>
	/// The stage to run from
	/// </summary>
	public StageController StageToRunFrom;
	public SightSwitch buttonExitHome;
	/// <summary>
	/// The stage controller
	/// </summary>
	private StageController _currentStage = null;
	
	/// <summary>
	/// Set by JoysticController in its Awake.
	/// </summary>
	public static JoysticController JousticController;
	/// <summary>
	/// Switch to the next stage
	/// </summary>
	private void NextStage() {
		// At an end point nothing further starts and the player stays stopped.
		if(_currentStage.endPoint)  {
		}else{
			StartFromStage(_currentStage.next);
		}
	}
	
	private void PointArrived(){
		Debug.Log("---==== PointArrived ====---");
		Player.SetSpeed(0);
		if (_currentStage != null)
		{
			// On arrival an unmet condition is started and NextStage runs when onCondition is
			// raised; a met condition, or none, advances at once.
			if (_currentStage.moveCondition && !_currentStage.conditionOnActivate && !_currentStage.moveCondition.OpenRequest())
			{
				_currentStage.moveCondition.StartCondition();
				_currentStage.moveCondition.onCondition += NextStage;
			} else {
				NextStage();
			}

		}
		Player.SetAmmoHealthPanelActive(true);
	}

	private List<GameObject> trashCan = new List<GameObject>();

	/// <summary>
	/// Start stage from pointed
	/// </summary>
	/// <param name="stage">Stage</param>
	/// <param name="replacePlayer">If set to <c>true</c> replace player</param>
	private void StartFromStage(StageController stage, bool replacePlayer= false) {
		_currentStage = stage;
		if (replacePlayer) {
			Player.transform.position = stage.transform.position;
			Player.transform.rotation = stage.transform.rotation;
		}
		// The agent is enabled before the null check on stage.
		Player.NavAgent.enabled = true;
		if(stage != null){
				Player.SetDestination(stage.destination.position);
				stage.Activate();
			// The same gate as PointArrived, checked when the stage is activated: an unmet
			// condition holds the speed until onCondition calls MoveOn.
			if (_currentStage.moveCondition && _currentStage.conditionOnActivate && !_currentStage.moveCondition.OpenRequest())
			{
				_currentStage.moveCondition.StartCondition();
				_currentStage.moveCondition.onCondition += MoveOn;
			} else {
				MoveOn();
			}
		}

	}
	private void MoveOn(){
		// The speed comes from the current stage, reset each time a stage starts moving.
		Player.SetSpeed(_currentStage.defaultSpeed);
	}
	/// <summary>
	/// Init class
	/// </summary>
	protected override void Init() {
		base.Init();
		if (Player != null) {
			Player.SetHUDVisibility(true);
			Player.onPlayerDeath += Loader.LoadHideout;
			Player.toCheckPointArrived += PointArrived;
			StageController.SetPlayerAgent(Player.NavAgent);
			if (FirstStage != null) {
				if (StageToRunFrom != null && StageToRunFrom != FirstStage) {
					StartFromStage(StageToRunFrom, true);
				} else {
					StartFromStage(FirstStage, true);
				}
			} else {
				Debug.LogError("FirstStage was not specified, nothing to activate!");
			}
		}
		
		// Press exit home (to hideout button)
		if (buttonExitHome != null)
		{
			buttonExitHome.onActivatedEvent += Loader.LoadHideout;
		}
		warmUpContent();
	}

	private void warmUpContent(){
		// Copies are placed at (-1000, -1000, -1000), untagged and with SimpleAI disabled, and
		// kept in trashCan until cleanUpTrashcan removes them.
		Vector3 pos = new Vector3(-1000,-1000,-1000);
		if(zombiesUsed !=null){
			// The coroutine starts before the loop, but its 5 s wait means the loop has filled
			// trashCan before it is read.
			StartCoroutine(cleanUpTrashcan());
			foreach(GameObject go in zombiesUsed){
				GameObject zombie = (GameObject)Instantiate(go,pos,Quaternion.identity);
				zombie.transform.tag = "Untagged";
				SimpleAI ai = zombie.GetComponent<SimpleAI>();
				if(ai != null){
					ai.enabled = false;
				}
				trashCan.Add(zombie);
			}
		}

	}
	private IEnumerator cleanUpTrashcan(){
		yield return new WaitForSeconds(5);
		foreach(GameObject go in trashCan){
			Destroy(go);
		}
	}
}
