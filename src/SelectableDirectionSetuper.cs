using UnityEngine;

/// <summary>
/// Объект который позволяет зомби выбрать для себя куда бежать
/// </summary>
public class SelectableDirectionSetuper : DirectionSetuper
{


}
