using UnityEngine;

/// <summary>
/// Триггер, для курка
/// </summary>
public class ObjectViewTrigger : ObjectTrigger
{
	public bool viewThrough = false;

	/// <summary>
	/// Fires with the viewing object as argument, gated by this component's enabled flag.
	/// </summary>
	public void OnView (GameObject obj)
	{
		TriggerAction (obj);
	}
}
