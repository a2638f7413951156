/*
 * Base for trigger components: TriggerAction does nothing while the component is disabled.
 * Otherwise it calls every registered delegate, then sends triggerMethod by name to each listed
 * object, with the triggering GameObject as the argument.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Триггер объектного типа.
/// </summary>
public class ObjectTrigger : MonoBehaviour
{
	public List<GameObject> triggerObjList = new List<GameObject>();
	public List<Action<GameObject>> triggerList = new List<Action<GameObject>>();

	public string triggerMethod = "";

	protected virtual void TriggerAction (GameObject go)
	{
		if (!this.enabled) {
			return;
		}

		foreach (Action<GameObject> act in triggerList) {
			if (act != null)
				act (go);
		}

		foreach (GameObject go_ in triggerObjList) {
			if (go_ != null) {
				go_.SendMessage (triggerMethod, go, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

}
