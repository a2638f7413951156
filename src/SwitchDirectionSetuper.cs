/*
 * A DirectionSetuper that only adds left and right Transform slots.
 */
using UnityEngine;

public class SwitchDirectionSetuper : DirectionSetuper
{
	public Transform left;
	public Transform right;
}
