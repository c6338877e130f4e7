/*
 * Dock gate to the Voyage mode. Start writes the localized lock text, then unlocks by showing the
 * unlock text and enabling the trigger once either planet-survival record reaches 10. The check
 * runs only in Start, so the lock state is not refreshed while this object lives.
 */
using UnityEngine;

public class DockObjVoyage : MonoBehaviour
{
    //メンバ変数
    [SerializeField]private TextMesh    m_LockTextObj;
    [SerializeField]private TextMesh    m_UnlockTextObj;
    [SerializeField]private Collider2D  m_TriggerColl;


    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    private void Start()
    {
        //解放状態によって分岐
        if ( GameArchive.I.RegionIsJapan() )
        {
            m_LockTextObj.text = "新たなミッション\nUnlock: 10の惑星で生き残る";
        }
        else
        {
            m_LockTextObj.text = "New Mission\nUnlock: Survive 10 Planets";
        }

        // Either record alone is enough; e.g. NewSurvivePlanet 3 with SurvivePlanet 10 unlocks.
        if ( LocalDataMgr.I.m_RankingData.NewSurvivePlanet >= 10
            ||
            LocalDataMgr.I.m_RankingData.SurvivePlanet >= 10 )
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
        GameArchive.I.SetMode( MODE.Voyage );
        GameArchive.I.SetBattle( false );
        GameArchive.I.SetCoop( false );

        DockFlow.I.RcvGoOut();
    }
}
