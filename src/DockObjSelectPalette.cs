/*
 * Entering this trigger switches DockFlow into its SelectPalatte state, whatever collider enters.
 */
using UnityEngine;

public class DockObjSelectPalette : MonoBehaviour
{
    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void OnTriggerEnter2D()
    {
        DockFlow.I.ChangeState( DockFlow.State.SelectPalatte );
    }
}
