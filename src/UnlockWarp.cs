/*
 * Locks or opens a warp hole once at Start, depending on whether the saved game data records any
 * boss kill. When locked, it shows the region's unlock text and disables the hole sprite and
 * trigger collider; when open, it hides the text and enables both.
 */
using UnityEngine;

public class UnlockWarp : MonoBehaviour
{
    [SerializeField]
    TextMesh m_LockText;
    [SerializeField]
    SpriteRenderer m_WarpHoleSpriteR;
    [SerializeField]
    Collider2D m_TriggerColl;

    void Start()
    {
        //ロック解除条件の単語をセット
        if( GameArchive.I.RegionIsJapan() ){
            m_LockText.text = "Unlock:\n巨大宇宙戦艦を撃破";
        }else{
            m_LockText.text = "Unlock:\nDefeat a Huge Warship";
        }

        if( LocalDataMgr.I.m_GameData.m_KillBossNum > 0 ){

            m_WarpHoleSpriteR.enabled = true;
            m_LockText.gameObject.SetActive( false );
            m_TriggerColl.enabled = true;

        }else{

            m_WarpHoleSpriteR.enabled = false;
            m_LockText.gameObject.SetActive( true );
            m_TriggerColl.enabled = false;

        }

    }


}
