/*
 * On trigger entry, passes the upgrade and weapon type set in the inspector to
 * DockFlow.RcvDockObjSensor.
 */
using UnityEngine;

public class DockObjSensor : MonoBehaviour
{
    //メンバ変数
    [SerializeField]private UPGRADE m_Upgrade;
    [SerializeField]private WEAPON_TYPE m_WeaponType;


    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void OnTriggerEnter2D( Collider2D _coll )
    {
        DockFlow.I.RcvDockObjSensor( m_Upgrade, m_WeaponType );
    }
}
