using UnityEngine;

/* Объект на взаимодействие*/
[RequireComponent(typeof(DirectionSetuper))]
[RequireComponent(typeof(BoxCollider))]
public class MoveToPoint : DefaultObject
{

}
