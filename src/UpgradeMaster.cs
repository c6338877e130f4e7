/*
 * Lookup tables for upgrade prices and effects, filled in the inspector, with one Value and Cost
 * entry per level for each ship, bomb, drone and weapon upgrade. GetMaxLv turns a table's length
 * into its highest valid level index. GetCost and GetValue call it first to reject levels above
 * that, then choose a table by category, sub-type or element number and read that level's entry.
 * Weapon appearance rate is the exception: GetValue computes it as a linear ramp and uses only the
 * table's length. Unmatched selectors log an error and fall through to a default result instead of
 * throwing.
 */
using UnityEngine;

[System.Serializable]
public class UpGradeValueAndCost
{
  public float Value = 1;
  public int Cost = 500;
}
[System.Serializable]
public class UpGradeValueAndCostWeapon
{
  /// <summary>
  /// Three level tables per weapon, picked by element number 0, 1 and 2 in the getters below; a
  /// plain new instance allocates six slots in each, all null until filled.
  /// </summary>
  public UpGradeValueAndCost[] m_AppearRate = new UpGradeValueAndCost[6];
  public UpGradeValueAndCost[] m_Value01 = new UpGradeValueAndCost[6];
  public UpGradeValueAndCost[] m_Value02 = new UpGradeValueAndCost[6];
}

public class UpgradeMaster : MonoBehaviour
{
  /// <summary>
  /// Set in Awake to the single live instance; callers reach the tables through it.
  /// </summary>
  public static UpgradeMaster I { get; private set; }
  //自機
  [SerializeField] private UpGradeValueAndCost[] m_ShipsRemain = default;
  [SerializeField] private UpGradeValueAndCost[] m_WeaponScaner = default;
  [SerializeField] private UpGradeValueAndCost[] m_ShipsSize = default;

  //爆弾
  [SerializeField] private UpGradeValueAndCost[] m_BombNum = default;
  /// <summary>
  /// Together with m_BombNum above, these bomb tables answer to UPGRADE_BOMB.Num, Range and Time in
  /// each getter.
  /// </summary>
  [SerializeField] private UpGradeValueAndCost[] m_BombRange = default;
  [SerializeField] private UpGradeValueAndCost[] m_BombTime = default;
  //武器
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponSingleShot = default;
  /// <summary>
  /// Like m_WeaponSingleShot above, each weapon table answers to one WEAPON_TYPE case;
  /// m_WeaponEngineShot is the table for WEAPON_TYPE.Engine.
  /// </summary>
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponDoubleShot = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponPenetrateShot = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponShotGun = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponLaser = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponWay3Shot = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponMine = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponSpikeShot = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponEngineShot = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponMissile = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponBouncy = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponArmor = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponMiniFighter = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponCannon = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponTaser = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponGatling = default;
  [SerializeField] private UpGradeValueAndCostWeapon m_WeaponSaw = default;
  //ドローン
  [SerializeField] private UpGradeValueAndCost[] m_DroneType = default;
  /// <summary>
  /// Together with m_DroneType above, drone tables are chosen by _weaponElementNo (0 type, 1
  /// effect, 2 slot) rather than by a drone enum.
  /// </summary>
  [SerializeField] private UpGradeValueAndCost[] m_DroneEffect = default;
  [SerializeField] private UpGradeValueAndCost[] m_DroneSlot = default;

  void Awake()
  {
    if (I != null)
    {
      Destroy(this.gameObject);
    }
    else
    {
      I = this;
    }
  }

  /// <summary>
  /// コストを取得
  /// </summary>
  public int GetCost(int _lv, UPGRADE _upgradeType, WEAPON_TYPE _weaponType, int _weaponElementNo,UPGRADE_SHIP _upgradeShipType = UPGRADE_SHIP.None, UPGRADE_BOMB _upgradeBombType = UPGRADE_BOMB.None)
  {
    // This value is returned unchanged when a selector matches no case. For example, level 0 with
    // UPGRADE.Ship and the default UPGRADE_SHIP.None gets a max level of 0 from GetMaxLv, passes
    // the check, logs in the inner default and returns 500.
    int cost = 500;

    int lvMax = GetMaxLv(_upgradeType, _weaponType, _weaponElementNo, _upgradeShipType,_upgradeBombType);
    // lvMax is the last valid index, so with six entries levels 0 to 5 go on, while level 6 logs
    // an error and returns a cost of 0.
    if (_lv > lvMax)
    {
      Debug.LogError("存在しないコストです。コストを0にします");
      return 0;
    }

    // The outer switch picks the category. Each inner switch must choose the same table that
    // GetMaxLv measured for these arguments, or the index check above would not match the array
    // read below.
    switch (_upgradeType)
    {
      case UPGRADE.Ship:
        switch (_upgradeShipType)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case UPGRADE_SHIP.Remain:
            cost = m_ShipsRemain[_lv].Cost;
            break;
          case UPGRADE_SHIP.WeaponScaner:
            cost = m_WeaponScaner[_lv].Cost;
            break;
          case UPGRADE_SHIP.Size:
            cost = m_ShipsSize[_lv].Cost;
            break;
        }
        break;
      case UPGRADE.Weapon:
        // Starts as a fresh instance so the variable is assigned on every path; each listed weapon
        // type replaces it with its inspector table.
        UpGradeValueAndCostWeapon costWepon = new UpGradeValueAndCostWeapon();
        switch (_weaponType)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case WEAPON_TYPE.SingleShot:
            costWepon = m_WeaponSingleShot;
            break;
          case WEAPON_TYPE.DubbleShot:
            costWepon = m_WeaponDoubleShot;
            break;
          case WEAPON_TYPE.Way3:
            costWepon = m_WeaponWay3Shot;
            break;
          case WEAPON_TYPE.Penetrate:
            costWepon = m_WeaponPenetrateShot;
            break;
          case WEAPON_TYPE.Laser:
            costWepon = m_WeaponLaser;
            break;
          case WEAPON_TYPE.ShotGun:
            costWepon = m_WeaponShotGun;
            break;
          case WEAPON_TYPE.Mine:
            costWepon = m_WeaponMine;
            break;
          case WEAPON_TYPE.Spike:
            costWepon = m_WeaponSpikeShot;
            break;
          case WEAPON_TYPE.Engine:
            costWepon = m_WeaponEngineShot;
            break;
          case WEAPON_TYPE.Missile:
            costWepon = m_WeaponMissile;
            break;
          case WEAPON_TYPE.BouncyShot:
            costWepon = m_WeaponBouncy;
            break;
          case WEAPON_TYPE.Armor:
            costWepon = m_WeaponArmor;
            break;
          case WEAPON_TYPE.MiniFighter:
            costWepon = m_WeaponMiniFighter;
            break;
          case WEAPON_TYPE.Cannon:
            costWepon = m_WeaponCannon;
            break;
          case WEAPON_TYPE.Taser:
            costWepon = m_WeaponTaser;
            break;
          case WEAPON_TYPE.Gatling:
            costWepon = m_WeaponGatling;
            break;
          case WEAPON_TYPE.Saw:
            costWepon = m_WeaponSaw;
            break;
        }
        // Element 0 reads the appearance-rate table, 1 reads Value01 and 2 reads Value02, each at
        // index _lv.
        switch (_weaponElementNo)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case 0:
            cost = costWepon.m_AppearRate[_lv].Cost;
            break;
          case 1:
            cost = costWepon.m_Value01[_lv].Cost;
            break;
          case 2:
            cost = costWepon.m_Value02[_lv].Cost;
            break;
        }
        break;
      case UPGRADE.Bomb:
        switch (_upgradeBombType)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case UPGRADE_BOMB.Num:
            cost = m_BombNum[_lv].Cost;
            break;
          case UPGRADE_BOMB.Range:
            cost = m_BombRange[_lv].Cost;
            break;
          case UPGRADE_BOMB.Time:
            cost = m_BombTime[_lv].Cost;
            break;
        }
        break;
      case UPGRADE.Drone:
        // Drone upgrades reuse _weaponElementNo as their selector, and _weaponType is not read on
        // this path.
        switch (_weaponElementNo)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case 0:
            cost = m_DroneType[_lv].Cost;
            break;
          case 1:
            cost = m_DroneEffect[_lv].Cost;
            break;
          case 2:
            cost = m_DroneSlot[_lv].Cost;
            break;
        }
        break;
    }
    return cost;
  }

  /// <summary>
  /// 項目の最大Lvを参照
  /// </summary>
  public int GetMaxLv(UPGRADE _upgradeType, WEAPON_TYPE _weaponType, int _weaponElementNo, UPGRADE_SHIP _upgradeShipType,UPGRADE_BOMB _upgradeBombType)
  {
    // Stays 0 when no case matches, which after the final step reads the same as a table with one
    // entry.
    int lastlv = 0;
    // No level argument is taken; the result is the top index of whichever table the selectors
    // choose.
    switch (_upgradeType)
    {
      case UPGRADE.Ship:
        switch (_upgradeShipType)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case UPGRADE_SHIP.Remain:
            lastlv = m_ShipsRemain.Length;
            break;
          case UPGRADE_SHIP.WeaponScaner:
            lastlv = m_WeaponScaner.Length;
            break;
          case UPGRADE_SHIP.Size:
            lastlv = m_ShipsSize.Length;
            break;
        }

        break;
      case UPGRADE.Weapon:
        // An unlisted weapon type keeps this fresh instance, whose arrays have six slots, so the
        // result becomes 5.
        UpGradeValueAndCostWeapon costWepon = new UpGradeValueAndCostWeapon();
        switch (_weaponType)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case WEAPON_TYPE.SingleShot:
            costWepon = m_WeaponSingleShot;
            break;
          case WEAPON_TYPE.DubbleShot:
            costWepon = m_WeaponDoubleShot;
            break;
          case WEAPON_TYPE.Way3:
            costWepon = m_WeaponWay3Shot;
            break;
          case WEAPON_TYPE.Penetrate:
            costWepon = m_WeaponPenetrateShot;
            break;
          case WEAPON_TYPE.Laser:
            costWepon = m_WeaponLaser;
            break;
          case WEAPON_TYPE.ShotGun:
            costWepon = m_WeaponShotGun;
            break;
          case WEAPON_TYPE.Mine:
            costWepon = m_WeaponMine;
            break;
          case WEAPON_TYPE.Spike:
            costWepon = m_WeaponSpikeShot;
            break;
          case WEAPON_TYPE.Engine:
            costWepon = m_WeaponEngineShot;
            break;
          case WEAPON_TYPE.Missile:
            costWepon = m_WeaponMissile;
            break;
          case WEAPON_TYPE.BouncyShot:
            costWepon = m_WeaponBouncy;
            break;
          case WEAPON_TYPE.Armor:
            costWepon = m_WeaponArmor;
            break;
          case WEAPON_TYPE.MiniFighter:
            costWepon = m_WeaponMiniFighter;
            break;
          case WEAPON_TYPE.Cannon:
            costWepon = m_WeaponCannon;
            break;
          case WEAPON_TYPE.Taser:
            costWepon = m_WeaponTaser;
            break;
          case WEAPON_TYPE.Gatling:
            costWepon = m_WeaponGatling;
            break;
          case WEAPON_TYPE.Saw:
            costWepon = m_WeaponSaw;
            break;
        }
        switch (_weaponElementNo)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case 0:
            lastlv = costWepon.m_AppearRate.Length;
            break;
          case 1:
            lastlv = costWepon.m_Value01.Length;
            break;
          case 2:
            lastlv = costWepon.m_Value02.Length;
            break;
        }
        break;
      case UPGRADE.Bomb:
        switch (_upgradeBombType)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case UPGRADE_BOMB.Num:
            lastlv = m_BombNum.Length;
            break;
          case UPGRADE_BOMB.Range:
            lastlv = m_BombRange.Length;
            break;
          case UPGRADE_BOMB.Time:
            lastlv = m_BombTime.Length;
            break;
        }
        break;
      case UPGRADE.Drone:
        switch (_weaponElementNo)
        {
          default:
            Debug.LogError("存在しないコストです");
            break;
          case 0:
            lastlv = m_DroneType.Length;
            break;
          case 1:
            lastlv = m_DroneEffect.Length;
            break;
          case 2:
            lastlv = m_DroneSlot.Length;
            break;
        }
        break;
    }
    // Converts a length into the last valid index: 6 entries give 5, while an empty table and an
    // unmatched selector both give 0.
    if (lastlv > 0)
    {
      lastlv -= 1;
    }

    return lastlv;
  }

  /// <summary>
  /// 値を参照
  /// </summary>
  public float GetValue(int _lv, UPGRADE _upgradeType, WEAPON_TYPE _weaponType, int _weaponElementNo, UPGRADE_SHIP _upgradeShipType = UPGRADE_SHIP.None, UPGRADE_BOMB _upgradeBombType = UPGRADE_BOMB.None)
  {
    // Returned as is when an inner selector matches no case, after logging, as in GetCost.
    float value = 500;
    int lvMax = GetMaxLv(_upgradeType, _weaponType, _weaponElementNo, _upgradeShipType,_upgradeBombType);
    // Unlike GetCost, this also rejects a max level of 0, so a one-entry or empty table and an
    // unmatched selector return 0 for every level. This path logs with Debug.Log, not LogError.
    if (_lv > lvMax || lvMax == 0)
    {
      Debug.Log("存在しないValueです。Valueを0にします:Lv" + _lv + ":" + _upgradeType + _weaponType + _weaponElementNo);
      return 0;
    }
    // After the check, the lookup mirrors GetCost, reading Value instead of Cost from the same
    // tables.
    switch (_upgradeType)
    {
      case UPGRADE.Ship:
        switch (_upgradeShipType)
        {
          default:
            Debug.LogError("存在しないValueです");
            break;
          case UPGRADE_SHIP.Remain:
            value = m_ShipsRemain[_lv].Value;
            break;
          case UPGRADE_SHIP.WeaponScaner:
            value = m_WeaponScaner[_lv].Value;
            break;
          case UPGRADE_SHIP.Size:
            value = m_ShipsSize[_lv].Value;
            break;
        }
        break;
      case UPGRADE.Weapon:
        UpGradeValueAndCostWeapon valueWepon = new UpGradeValueAndCostWeapon();
        switch (_weaponType)
        {
          default:
            Debug.LogError("存在しないValueです");
            break;
          case WEAPON_TYPE.SingleShot:
            valueWepon = m_WeaponSingleShot;
            break;
          case WEAPON_TYPE.DubbleShot:
            valueWepon = m_WeaponDoubleShot;
            break;
          case WEAPON_TYPE.Way3:
            valueWepon = m_WeaponWay3Shot;
            break;
          case WEAPON_TYPE.Penetrate:
            valueWepon = m_WeaponPenetrateShot;
            break;
          case WEAPON_TYPE.Laser:
            valueWepon = m_WeaponLaser;
            break;
          case WEAPON_TYPE.ShotGun:
            valueWepon = m_WeaponShotGun;
            break;
          case WEAPON_TYPE.Mine:
            valueWepon = m_WeaponMine;
            break;
          case WEAPON_TYPE.Spike:
            valueWepon = m_WeaponSpikeShot;
            break;
          case WEAPON_TYPE.Engine:
            valueWepon = m_WeaponEngineShot;
            break;
          case WEAPON_TYPE.Missile:
            valueWepon = m_WeaponMissile;
            break;
          case WEAPON_TYPE.BouncyShot:
            valueWepon = m_WeaponBouncy;
            break;
          case WEAPON_TYPE.Armor:
            valueWepon = m_WeaponArmor;
            break;
          case WEAPON_TYPE.MiniFighter:
            valueWepon = m_WeaponMiniFighter;
            break;
          case WEAPON_TYPE.Cannon:
            valueWepon = m_WeaponCannon;
            break;
          case WEAPON_TYPE.Taser:
            valueWepon = m_WeaponTaser;
            break;
          case WEAPON_TYPE.Gatling:
            valueWepon = m_WeaponGatling;
            break;
          case WEAPON_TYPE.Saw:
            valueWepon = m_WeaponSaw;
            break;
        }
        switch (_weaponElementNo)
        {
          default:
            Debug.LogError("存在しないValueです");
            break;
          case 0:
            // The appearance rate is computed, not read: only the table's length is used, and the
            // Value of its entries is ignored.
            float[] rates = new float[valueWepon.m_AppearRate.Length];
            // The float cast avoids integer division. The 100 is shared among the WEAPON_TYPE
            // members minus one, so with 18 members baseValue would be 100 / 17, about 5.88.
            float baseValue = (float)100 / (System.Enum.GetValues(typeof(WEAPON_TYPE)).Length - 1);
            float min = CommonDefine.RateSpawnWeaponKindMin;
            // Spreads min to baseValue over Length - 2 equal steps. With six entries, a baseValue
            // of 5.88 and a min of 1, step is 4.88 / 4 = 1.22 and the rates become 0, 1, 2.22,
            // 3.44, 4.66 and 5.88.
            float step = (baseValue - min) / (valueWepon.m_AppearRate.Length - 2);
            // Level 0 always maps to a rate of 0, whatever the table holds.
            rates[0] = 0;
            for (int i = 1; i < valueWepon.m_AppearRate.Length - 1; i++)
            {
              rates[i] = min + step * (i - 1);
            }
            // The last level is set to baseValue directly, so the top of the ramp is exact; with
            // only two entries the loop never runs and the rates are just 0 and baseValue.
            rates[valueWepon.m_AppearRate.Length - 1] = baseValue;

            // _lv was already checked against Length - 1 through GetMaxLv, so it falls inside
            // rates.
            value = rates[_lv];
            break;
          case 1:
            value = valueWepon.m_Value01[_lv].Value;
            break;
          case 2:
            value = valueWepon.m_Value02[_lv].Value;
            break;
        }
        break;
      case UPGRADE.Bomb:
        switch (_upgradeBombType)
        {
          default:
            Debug.LogError("存在しないValueです");
            break;
          case UPGRADE_BOMB.Num:
            value = m_BombNum[_lv].Value;
            break;
          case UPGRADE_BOMB.Range:
            value = m_BombRange[_lv].Value;
            break;
          case UPGRADE_BOMB.Time:
            value = m_BombTime[_lv].Value;
            break;
        }
        break;
      case UPGRADE.Drone:
        switch (_weaponElementNo)
        {
          default:
            Debug.LogError("存在しないValueです");
            break;
          case 0:
            value = m_DroneType[_lv].Value;
            break;
          case 1:
            value = m_DroneEffect[_lv].Value;
            break;
          case 2:
            value = m_DroneSlot[_lv].Value;
            break;
        }
        break;
    }
    return value;
  }
}
