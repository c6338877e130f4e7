/*
 * Serializable record of the player's upgrade levels: each ship, bomb and drone stat holds one
 * integer, and each weapon holds three levels in its own UpgradeWeaponData.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeWeaponData
{
  /// <summary>
  /// Three independent levels per weapon, all 0 in a new record.
  /// </summary>
  public int AppearanceRateLv;
  public int Value01Lv;
  public int Value02Lv;
}
[System.Serializable]
public class UpgradeData
{
  public int RemainLv;
  public int WeaponScanerLv;
  public int ShipSizeLv;
	public int BombDamageLv;//爆弾ダメージ
	public int BombRangeLv;//爆弾範囲
	public int BombTimeLv;//爆弾時間

  public int DroneType;
  public int DroneEffect;
  public int DroneSlot;

  /// <summary>
  /// Each weapon record is created by its initializer, so a newly constructed UpgradeData has no
  /// null weapon entry.
  /// </summary>
  public UpgradeWeaponData m_SingleShotData = new UpgradeWeaponData();
  public UpgradeWeaponData m_DoubleShotData = new UpgradeWeaponData();
  public UpgradeWeaponData m_LaserData = new UpgradeWeaponData();
  public UpgradeWeaponData m_ShotGunData = new UpgradeWeaponData();
  public UpgradeWeaponData m_PenetrateData = new UpgradeWeaponData();
  public UpgradeWeaponData m_Way3Data = new UpgradeWeaponData();
  public UpgradeWeaponData m_SpikeData = new UpgradeWeaponData();
  public UpgradeWeaponData m_MineData = new UpgradeWeaponData();
  public UpgradeWeaponData m_ThrusterData = new UpgradeWeaponData();
  public UpgradeWeaponData m_MissileData = new UpgradeWeaponData();
  public UpgradeWeaponData m_BouncyShotData = new UpgradeWeaponData();
  public UpgradeWeaponData m_ArmorData = new UpgradeWeaponData();
  public UpgradeWeaponData m_MiniFighter = new UpgradeWeaponData();
  public UpgradeWeaponData m_Cannon = new UpgradeWeaponData();
  public UpgradeWeaponData m_Taser = new UpgradeWeaponData();
  public UpgradeWeaponData m_Gatling = new UpgradeWeaponData();
  public UpgradeWeaponData m_Saw = new UpgradeWeaponData();
}
