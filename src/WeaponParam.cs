/// <summary>
/// Master data of one weapon; MasterData keeps them in WEAPON_TYPE order.
/// </summary>
[System.Serializable]
public class WeaponParam
{
    public int Damage;
    public float MoveSpeed;     // bullet speed per second
    public bool IsPanetrate;    // the shot goes through enemies
}
