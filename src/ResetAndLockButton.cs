/*
 * Button handler forwarding its inspector-set weapon type to UiUpgrade.I.PushResetAndLock.
 */
using UnityEngine;

public class ResetAndLockButton : MonoBehaviour
{
    [SerializeField]private WEAPON_TYPE m_WeaponType;

    public void PushResetAndLock()
    {
        UiUpgrade.I.PushResetAndLock( m_WeaponType );
    }
}
