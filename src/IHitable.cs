/// <summary>
/// Something an enemy's attack can hit.
/// </summary>
public interface IHitable
{
    void OnHit();
}
