/*
 * Dock gate to the TowardsTerra mode that stays locked until the saved upgrade count reaches 15.
 * Start writes the localized lock text and runs Check, which shows either the lock or the unlock
 * text and enables the trigger only when unlocked. Entering the trigger sets up the run and leaves
 * the dock.
 */
using UnityEngine;

public class DockObjTerra : MonoBehaviour
{
    //メンバ変数
    [SerializeField]private TextMesh    m_LockTextObj;
    [SerializeField]private TextMesh    m_UnlockTextObj;
    [SerializeField]private Collider2D  m_TriggerColl;


    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    public void Start()
    {
        //解放状態によって分岐
        if ( GameArchive.I.RegionIsJapan() )
        {
            m_LockTextObj.text = "Unlock: 15回以上の改造\n新たな救援要請";
        }
        else
        {
            m_LockTextObj.text = "Unlock: Modify 15 times\nNew relief request";
        }

        Check();
    }

    /// <summary>
    /// Public, so it can be run again after the upgrade count changes; exactly 15 already unlocks.
    /// </summary>
    public void Check()
    {
        //解放状態によって分岐
        if ( LocalDataMgr.I.m_GameData.m_UpgradeNum >= 15 )
        {
            m_UnlockTextObj.gameObject.SetActive( true );
            m_LockTextObj.gameObject.SetActive( false );
            m_TriggerColl.enabled = true;
        }
        else
        {
            m_LockTextObj.gameObject.SetActive( true );
            m_UnlockTextObj.gameObject.SetActive( false );
            m_TriggerColl.enabled = false;
        }
    }

    private void OnTriggerEnter2D( Collider2D _coll )
    {
        GameArchive.I.SetDifficulty( DIFFICULTY.StarFighter );
        GameArchive.I.SetMode( MODE.TowardsTerra );
        GameArchive.I.SetCoop( false );
        GameArchive.I.SetBattle( false );

        // The player's dock x picks the route: any x above 0 means Long, and 0 or less means
        // Short.
        if ( PlayerControlerDock.I.GetPlayerTransf.position.x > 0 )
        {
            GameArchive.I.SetTerraDistance( TERRA_DISTANCE.Long );
        }
        else
        {
            GameArchive.I.SetTerraDistance( TERRA_DISTANCE.Short );
        }

        DockFlow.I.RcvGoOut();
    }
}
