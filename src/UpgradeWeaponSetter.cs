using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An upgrade row of UiUpgrade: the ship, the bomb, the drone, or one weapon. Element i of the row
/// is UPGRADE_SHIP / UPGRADE_BOMB value i+1 for the ship and bomb rows, and element number i for
/// the weapon and drone rows, matching the UpgradeButton set on it.
/// </summary>
public class UpgradeWeaponSetter : MonoBehaviour
{
    /// <summary>
    /// One element of the row: its level and cost texts and the button that buys its next level.
    /// </summary>
    [System.Serializable]
    public class ElementUi
    {
        public Text m_LvText;
        public Text m_CostText;
        public UpgradeButton m_UpgradeButton;
    }

    [SerializeField]
    UPGRADE m_UpgradeType;

    [SerializeField]
    WEAPON_TYPE m_WeaponType;

    [SerializeField]
    ElementUi[] m_Elements;

    [SerializeField]
    ResetAndLockButton m_ResetAndLockButton;

    /// <summary>
    /// Redraws every element from the saved level: its level against the maximum, and either the
    /// next level's cost (red when the cash is short) or MAX with the buy button hidden.
    /// </summary>
    public void SetUpgrade()
    {
        int cash = LocalDataMgr.I.m_GameData.m_Cash;

        for( int i = 0; i < m_Elements.Length; ++i ){
            UPGRADE_SHIP shipType = UPGRADE_SHIP.None;
            UPGRADE_BOMB bombType = UPGRADE_BOMB.None;
            if( m_UpgradeType == UPGRADE.Ship ){
                shipType = (UPGRADE_SHIP)(i + 1);
            }
            if( m_UpgradeType == UPGRADE.Bomb ){
                bombType = (UPGRADE_BOMB)(i + 1);
            }

            int lv = GameArchive.I.GetUpgradeLv( m_UpgradeType, m_WeaponType, i, shipType, bombType );
            int maxLv = UpgradeMaster.I.GetMaxLv( m_UpgradeType, m_WeaponType, i, shipType, bombType );
            ElementUi element = m_Elements[i];

            element.m_LvText.text = "Lv." + lv + "/" + maxLv;

            if( lv >= maxLv ){
                element.m_CostText.text = "MAX";
                element.m_CostText.color = CommonDefine.DefaultTextColor;
                element.m_UpgradeButton.gameObject.SetActive(false);
            }else{
                // Level 0 points at the first item, so the next level's cost is that of lv+1.
                int cost = UpgradeMaster.I.GetCost( lv + 1, m_UpgradeType, m_WeaponType, i, shipType, bombType );
                element.m_CostText.text = cost.ToString();
                if( cost > cash ){
                    element.m_CostText.color = CommonDefine.DefaultTextColorRed;
                }else{
                    element.m_CostText.color = CommonDefine.DefaultTextColor;
                }
                element.m_UpgradeButton.gameObject.SetActive(true);
            }
        }

        // Only a weapon row can be reset and locked; the single shot is never locked.
        m_ResetAndLockButton.gameObject.SetActive( m_UpgradeType == UPGRADE.Weapon && m_WeaponType != WEAPON_TYPE.SingleShot );
    }
}
