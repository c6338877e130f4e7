/// <summary>
/// Element numbers of a weapon's upgrades, as GetUpgradeLv and UpgradeMaster.GetValue take them.
/// </summary>
public enum UpgradeParamType
{
    AppearanceRate = 0,
    Value01,
    Value02,
}
