using UnityEngine;

/// <summary>
/// Объект который перенаправляет выстрелы по себе на другой объект.
/// </summary>
public class HeadShotObject : MonoBehaviour
{
	public DefaultObject target;

	/// <summary>
	/// Any hit defeats the target outright, ignoring damage and the target's health.
	/// </summary>
	public void ReceiveDamage(float damage)
	{
		Debug.Log("HeadShoot!");
		target.Defeat(true);
	}


}
