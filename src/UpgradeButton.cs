/*
 * Forwards one button's serialized target (upgrade type, weapon, element number, ship or bomb
 * kind) to UiUpgrade.RcvUpGrade when pressed.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour
{
    [SerializeField]
    UPGRADE m_UpgradeType;

    [SerializeField]
    WEAPON_TYPE m_WeaponType;

    [SerializeField]
    int m_UpgradeElementNo;

    [SerializeField]
    UPGRADE_SHIP m_UpgradeShipType;

    [SerializeField]
    UPGRADE_BOMB m_UpgradeBombType;

    public void PushedUpgrade()
    {
        UiUpgrade.I.RcvUpGrade( m_UpgradeType, m_WeaponType, m_UpgradeElementNo, m_UpgradeShipType, m_UpgradeBombType );
    }
}
