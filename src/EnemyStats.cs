/*
 * Plain holder of an enemy's health, speed, turn rate and attack range.
 */
using UnityEngine;

public class EnemyStats {

    public float MaxHealth;

    public float Speed;

    public float RotationSpeed;

    public float AttackDistance;

}
