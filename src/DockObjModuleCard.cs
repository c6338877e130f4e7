/*
 * Entering this trigger switches DockFlow into its ModuleCard state, whatever collider enters.
 */
using UnityEngine;

public class DockObjModuleCard : MonoBehaviour
{
    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void OnTriggerEnter2D()
    {
        DockFlow.I.ChangeState( DockFlow.State.ModuleCard );
    }
}
