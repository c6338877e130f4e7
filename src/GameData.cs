/*
 * Serializable save-state classes with public fields, so Unity's serializer can store and restore
 * each one whole: progress counters in GameData, owned palettes in HavePaletteData, and the module
 * card inventory with its card number lists in ModuleCardData.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public int m_Exp = 0;

    /// <summary>
    /// A newly constructed GameData starts with 15000 cash and a ship unlock level of 1.
    /// </summary>
    public int m_Cash = 15000;
    public int m_SumUpgradeCost = 0;

    public int m_CurrentPaletteNo = 0;

    public int m_ShipUnlockLv = 1;

    public int m_RescueNum = 0;
    public int m_UpgradeNum = 0;
    public int m_KillBossNum = 0;

    public List<int> m_SelectedMusicList = new List<int>();
    public List<int> m_DeliveryWeaponsList = new List<int>();

    public int m_GiftTimer = 0;

    public bool m_HaveGift = false;
    public int m_CountGift = 0;

    /// <summary>
    /// There is no initializer, so a GameData built with new holds null here until it is assigned
    /// or deserialized.
    /// </summary>
    public int[] m_CurrentRentalShipNo;
    public int m_RentalShipRemain;

    public int m_WinCount;
    public int m_LoseCount;
}

[System.Serializable]
public class HavePaletteData
{
  public List<int> m_HavePalette = new List<int>();
}

[System.Serializable]
public class ModuleCard
{
  public int ListId;
  public int ModuleCardTypeNo;
	public int WeaponNo;
  public bool IsNew = true;

  public int ModuleCardEffectValue = 1;

  /// <summary>
  /// Nulls are handled first: two nulls compare equal and a null sorts before any card. Otherwise
  /// cards compare by ModuleCardTypeNo alone, so cards with equal type numbers give 0 and have no
  /// defined order under List.Sort.
  /// </summary>
  public static int CompareAsc(ModuleCard a, ModuleCard b)
  {
    if (a == null) {
        if (b == null) {
            return 0;
        } else {
            return -1;
        }
    } else {
        if (b == null) {
            return 1;
        }
    }
    return a.ModuleCardTypeNo.CompareTo(b.ModuleCardTypeNo);
	}
}
[System.Serializable]
public class ModuleCardData
{
  public int LastListId;
  [SerializeField] public List<ModuleCard> m_HaveModuleCard= new List<ModuleCard>();
  [SerializeField] public List<int> m_SettingModuleList= new List<int>();
  [SerializeField] public List<int> m_SettingActiveModuleList= new List<int>();
  [SerializeField] public List<int> m_SettingModuleList01 = new List<int>();
  [SerializeField] public List<int> m_SettingActiveModuleList01 = new List<int>();
}
