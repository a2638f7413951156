/*
 * A joystick tutorial step in which the player pushes one stick through a listed sequence of
 * directions. StartPattern can lock that stick's axis in MoveController and subscribes to the left
 * or right stick delegates of the shared JoysticController, and stopPatern undoes both. Help
 * animates a joystick visual through the sequence with coroutines, offsetting it from its starting
 * position for each direction. checkCurrentCondition compares the stored axis values with full
 * deflection and moves condionalCounter forward, stopping the pattern after the last direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JoysticLeftRightPattern : JoysticPattern {

	public enum Condional{left,right,up,down}
	public List<Condional> PatternConditionals;
	public enum Axis{left,right}
	public bool noLockers;
	public Axis axis;
	public GameObject joysticToMove;
	public GameObject joyscticToShow;
	public List<GameObject> buttonJoysticVizualOff;
	private Vector3 startPositionJoysticVizual;
	
	/// <summary>
	/// Help offsets of 0.3 local units; left moves the visual along positive x and right along
	/// negative x, while up and down follow the sign of y.
	/// </summary>
	Dictionary<Condional,Vector3> PatternHelpDeltaJoystic = new Dictionary<Condional, Vector3>(){{Condional.left,new Vector3(0.3f,0,0)},{Condional.right,new Vector3(-0.3f,0,0)},{Condional.up,new Vector3(0,0.3f,0)},{Condional.down,new Vector3(0,-0.3f,0)}};
	private float myX;
	private float myY;

	public override void StartPattern (System.Action _endAction)
	{
		base.StartPattern (_endAction);
		// With noLockers false, the chosen stick is locked in MoveController until stopPatern
		// removes the same locker.
		if(MoveController != null && !noLockers) {
			if(axis==Axis.left){
				MoveController.AddLocker(global::MoveController.Loker.LockLeftAxis);
			}
			if(axis==Axis.right){
				MoveController.AddLocker(global::MoveController.Loker.LockRightAxis);
			}
		}
		timerToShowHelp=0;

		if(axis == Axis.left){
			LevelGameController.JousticController.onAxisLX +=getXAxis;
			LevelGameController.JousticController.onAxisLY +=getYAxis;
		}else{
			LevelGameController.JousticController.onAxisX +=getXAxis;
			LevelGameController.JousticController.onAxisY +=getYAxis;
		}

		Debug.Log("Start");
	}
	protected override void AfterStart ()
	{
		base.AfterStart ();
		
		if(joysticToMove!= null){
			showHelp =true;
		}
		// This value of 2 is copied into timerToShowHelp when a help run ends.
		timeToShowHelp=2;
		if(PatternConditionals == null){
			PatternConditionals = new List<Condional>();
		}
		if(joyscticToShow !=null){
			joyscticToShow.SetActive(false);
		}
if(joysticToMove != null){
			// Captured before any help runs, because each step and the end of help return the
			// visual to this position.
			startPositionJoysticVizual = joysticToMove.transform.localPosition;
		}
	}
	private void getXAxis(float axisValue){
		myX = axisValue;
	}
	private void getYAxis(float axisValue){
		// The value is negated, so a raw axis reading of 1 gives myY of -1, which satisfies
		// Condional.down.
		myY = -axisValue;
	}
	protected override void AfterUpdate ()
	{
		base.AfterUpdate ();
	}
	protected override void showCondition ()
	{
		base.showCondition ();
		// With no conditions there is nothing to animate.
		if(PatternConditionals.Count == 0){
			return;
		}
		// The first help step resets the player's progress, shows the help joystick and hides the
		// button visuals.
		if(currentConditionalToShow == 0){
			condionalCounter = 0;
			if(joyscticToShow!=null){
				joyscticToShow.SetActive(true);
			}
			if(buttonJoysticVizualOff!=null){
				foreach(GameObject go in buttonJoysticVizualOff){
					go.SetActive(false);
				}
			}
		}
		StartCoroutine(showMove());
	}

	/// <summary>
	/// Each step resets the visual, waits 0.1 s, applies the offset, then waits 0.2 s before the
	/// next; a sequence of three directions takes about 0.9 s.
	/// </summary>
	private IEnumerator showMove(){
		joysticToMove.transform.localPosition = startPositionJoysticVizual;
		yield return new WaitForSeconds(0.1f);
		joysticToMove.transform.localPosition += PatternHelpDeltaJoystic[PatternConditionals[currentConditionalToShow]];
		StartCoroutine(whaitAndShowNext());
	}
	private IEnumerator whaitAndShowNext(){
		yield return new WaitForSeconds(0.2f);
		currentConditionalToShow++;
		// After the last step the visual is reset, the countdown restarts from timeToShowHelp, and
		// the hidden visuals return.
		if(currentConditionalToShow == PatternConditionals.Count){
			joysticToMove.transform.localPosition = startPositionJoysticVizual;
			timerToShowHelp = timeToShowHelp;
			showingHelp = false;
			if(buttonJoysticVizualOff!=null){
				foreach(GameObject go in buttonJoysticVizualOff){
					go.SetActive(true);
				}
			}
			if(joyscticToShow!=null){
				joyscticToShow.SetActive(false);
			}
		}else{
			showCondition();
		}
	}


	protected override void checkCurrentCondition ()
	{
		base.checkCurrentCondition ();
		bool check = false;
		switch(PatternConditionals[condionalCounter]){
		// Only exact full deflection counts: a reading of 0.9 does not meet a condition, while 1
		// or -1 does.
		case Condional.down: if(myY == -1){
				check = true;
			}
			break;
		case Condional.up: if(myY == 1){
				check = true;
			}
			break;
		case Condional.left:if(myX ==-1){
				check = true;
			}
			break;
		case Condional.right:if(myX ==1){
				check = true;
			}
			break;
		}
		
		if(check){
			nextCondition();
		}
	}
	protected override void nextCondition ()
	{
		base.nextCondition ();
		Debug.Log(condionalCounter);
		// With three conditions the counter moves 0 to 1 to 2, and a match at 2 stops the pattern.
		if(condionalCounter < PatternConditionals.Count-1){
			condionalCounter++;
		}else{
			stopPatern();
		}
	}
	protected override void stopPatern ()
	{
		condionalCounter = 0;

		if(joysticToMove != null){
			joysticToMove.transform.localPosition = startPositionJoysticVizual;
		}
		// The same delegate pair used in StartPattern is chosen from axis, so axis has to stay the
		// same between start and stop for the handlers to be removed.
		if(axis == Axis.left){
			LevelGameController.JousticController.onAxisLX -=getXAxis;
			LevelGameController.JousticController.onAxisLY -=getYAxis;
		}else{
			LevelGameController.JousticController.onAxisX -=getXAxis;
			LevelGameController.JousticController.onAxisY -=getYAxis;
		}
		if(!noLockers &&MoveController != null) {
			if(axis==Axis.left){
				MoveController.RemoveLocker(global::MoveController.Loker.LockLeftAxis);
			}
			if(axis==Axis.right){
				MoveController.RemoveLocker(global::MoveController.Loker.LockRightAxis);
			}
		}
		base.stopPatern ();
	}

}
