using UnityEngine;

/// <summary>
/// Триггер установки маршрута зомби.
/// </summary>
public class TriggerDirSetup : MonoBehaviour
{
	private DirectionSetuper setuper;
	
	/// <summary>
	/// Empty hook; subclasses decide how a direction setuper activates this trigger.
	/// </summary>
	virtual public void Activate (DirectionSetuper activator)
	{
	}

	/// <summary>
	/// Empty hook for a zombie reporting that it reached this trigger.
	/// </summary>
	virtual public void Report (SimpleAI zomb)
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
}
