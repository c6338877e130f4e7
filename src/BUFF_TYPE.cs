/// <summary>
/// Effect kinds numbered from 0; AllWeaponAttack is the default.
/// </summary>
public enum BUFF_TYPE
{
    AllWeaponAttack,
    CounterEnemy,
    Speed,
    Muteki,
    SealedUsingBomb,
    SealedUsingEnemy,
}
