/*
 * Shows the same lock display as the warp, keyed to the saved upgrade count instead. Check is
 * public, so UiUpgrade can run it again after each purchase.
 */
using UnityEngine;

public class UnlockZone : MonoBehaviour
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
            m_LockText.text = "Unlock:\n30回以上の改造";
        }else{
            m_LockText.text = "Unlock:\nModified over 30 time";
        }

        Check();
    }
    /// <summary>
    /// Opens at 30 or more upgrades; for example, 29 stays locked and the 30th purchase opens it.
    /// </summary>
    public void Check(){
        //提督ゾーン
        if( LocalDataMgr.I.m_GameData.m_UpgradeNum >= 30 )
        {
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
