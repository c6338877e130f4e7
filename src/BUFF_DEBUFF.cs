/// <summary>
/// Two effect kinds; Buff is value 0, so the default.
/// </summary>
public enum BUFF_DEBUFF
{
    Buff,
    Debuff,
}
