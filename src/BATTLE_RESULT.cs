/// <summary>
/// Duel outcome. NotYetConnect is the unset value, before the match starts.
/// </summary>
public enum BATTLE_RESULT
{
    NotYetConnect,
    NotYetResult,
    Win,
    Lose,
}
