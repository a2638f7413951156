/*
 * Caches the direction setters, point ways, trigger waves and DiveFPSControllerCSh components
 * among its children at Awake. IsEnabled activates or deactivates the GameObjects of the first
 * three and enables or disables the controllers. Unless isEnabledOnAwake is set, all of them start
 * switched off.
 */
using UnityEngine;

public class TemplateObject : MonoBehaviour
{
	public bool isEnabledOnAwake = false;
	private DirectionSetuper[] ds;
	private ZombiePointWay[] zpw;
	private ZombieTriggerWave[] ztw;
	
	private DiveFPSControllerCSh[] dc;
	
	void Awake ()
	{		
		ds = gameObject.GetComponentsInChildren<DirectionSetuper> ();
		zpw = gameObject.GetComponentsInChildren<ZombiePointWay> ();
		ztw = gameObject.GetComponentsInChildren<ZombieTriggerWave> ();
		dc = gameObject.GetComponentsInChildren<DiveFPSControllerCSh> ();
		
		if (!isEnabledOnAwake) {
			IsEnabled (false);
		}
	}
	
	public void IsEnabled (bool enable)
	{
		foreach (DirectionSetuper d in ds) {
			d.gameObject.SetActive (enable);
		}
		
		foreach (ZombiePointWay d in zpw) {
			d.gameObject.SetActive (enable);
		}
		
		foreach (ZombieTriggerWave z in ztw) {
			z.gameObject.SetActive (enable);
		}
		
		foreach(DiveFPSControllerCSh d in dc)
		{
			d.enabled = enable;
		}
	}
}
