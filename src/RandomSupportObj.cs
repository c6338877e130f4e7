/*
 * Any collider entering this trigger calls DockFlow.I.RcvRandomSupport; nothing about the collider
 * is checked.
 */
using UnityEngine;

public class RandomSupportObj : MonoBehaviour
{
    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void OnTriggerEnter2D( Collider2D _coll )
    {
        DockFlow.I.RcvRandomSupport();
    }
}
