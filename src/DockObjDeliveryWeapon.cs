/*
 * Entering this trigger switches DockFlow into its DeliveryWeapon state, whatever collider enters.
 */
using UnityEngine;

public class DockObjDeliveryWeapon : MonoBehaviour
{
    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void OnTriggerEnter2D()
    {
        DockFlow.I.ChangeState( DockFlow.State.DeliveryWeapon );
    }
}
