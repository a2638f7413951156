/*
 * Plain data: maximum health and full health regeneration time, with no behavior.
 */
using UnityEngine;

public class PlayerStats{

	public int MaxHealth;
	public float FullHealthRegenTime;
}
