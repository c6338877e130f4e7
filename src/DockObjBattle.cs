/*
 * On any 2D trigger entry, sets GameArchive up for a non-coop StarFighter battle in Main mode,
 * then asks DockFlow to leave the dock.
 */
using UnityEngine;

public class DockObjBattle : MonoBehaviour
{
    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void OnTriggerEnter2D( Collider2D _coll )
    {
        GameArchive.I.SetDifficulty( DIFFICULTY.StarFighter );
        GameArchive.I.SetMode( MODE.Main );
        GameArchive.I.SetBattle( true );
        GameArchive.I.SetCoop( false );

        DockFlow.I.RcvGoOut();
    }
}
