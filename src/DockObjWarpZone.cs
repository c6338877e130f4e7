/*
 * Entering starts Zone mode through DockFlow's GoOut state. While the saved Zone high score is
 * below 10, it first shows a five-second localized explanation of the mode.
 */
using UnityEngine;

public class DockObjWarpZone : MonoBehaviour
{
    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void OnTriggerEnter2D( Collider2D _coll )
    {
        if ( LocalDataMgr.I.m_RankingData.m_ZoneHighScore < 10 )
        {
            if ( GameArchive.I.RegionIsJapan() )
            {
                CommonDialog.I.AddText( "何体のエリートを倒せるかを競うモードです", 5f );
            }
            else
            {
                CommonDialog.I.AddText( "This mode competing how many elites you beat.", 5f );
            }
        }
        GameArchive.I.SetMode( MODE.Zone );
        DockFlow.I.ChangeState( DockFlow.State.GoOut );
    }
}
