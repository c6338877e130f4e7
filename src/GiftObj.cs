/*
 * Singleton dock gift worth a cash amount: SetGift shows or hides it and stores the amount, and
 * touching it pays out. With ads removed it pays at once. Otherwise it shows a rewarded ad:
 * RcvGetReaward marks that the reward was earned, and CallBackReward runs AfterWatchedVideo one
 * frame later, which pays or reports failure based on that mark. Paying saves the cleared gift
 * flag and the raised gift count, and both outcomes of the ad end by returning DockFlow to Wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftObj : MonoBehaviour
{
    //-----------------------------------
    //シングルトンクラス
    //-----------------------------------
    public static GiftObj I { get; private set; }

    //メンバ変数
    [SerializeField]private GameObject  m_GiftObj;
    [SerializeField]private GameObject  m_GiftUi;
    [SerializeField]private Text        m_CahText;
    [SerializeField]private Collider2D  m_Coll;
    private bool    m_GetReawrd;
    private int     m_Value;

    //Unityコールバック
    void Awake()
    {
        // A second instance destroys its whole GameObject, keeping the first as I.
        if( I != null )
        {
            Destroy( this.gameObject );
            return;
        }
        I = this;
    }

    public void SetGift( bool _visible, int _value )
    {
        if ( _visible )
        {
            // The amount is stored only when shown; hiding keeps the last value.
            m_Value = _value;
            m_GiftObj.SetActive( true );
            m_GiftUi.SetActive( true );
            m_Coll.enabled = true;
            m_CahText.text = "x" + _value;
        }
        else
        {
            m_Coll.enabled = false;
            m_GiftObj.SetActive( false );
            m_GiftUi.SetActive( false );
        }
    }

    private void OnTriggerEnter2D()
    {
        if ( GameArchive.I.IsNoAds )
        {
            FuncGetCash();
        }
        else
        {
            // Cleared for each ad, so only this ad's reward callback can pay the gift.
            m_GetReawrd = false;
            AdMobReward.I.SetEndRewardedHandler( CallBackReward );
            AdMobReward.I.Show( RcvGetReaward, null );

            DockFlow.I.ChangeState( DockFlow.State.WatchAd );
        }
    }

    public void RcvGetReaward()
    {
        m_GetReawrd = true;
    }

    public void AfterWatchedVideo()
    {
        if (m_GetReawrd)
        {
            FuncGetCash();
        }
        else
        {
            //動画途中で終了した処理
            SoundMgr.I.PlaySe( SeType.Button_NoAct );
            string s = string.Empty;
            if ( GameArchive.I.RegionCode == REGION.JAPANESE )
            {
                s = "報酬を受け取れませんでした。";
            }
            else
            {
                s = "Could not receive the rewards.";
            }
            CommonDialog.I.AddText( s, 3f );
            DockFlow.I.ChangeState( DockFlow.State.Wait );
        }
    }



    public void CallBackReward()
    {
        StartCoroutine( DelayAfterReward() );
    }

    /// <summary>
    /// Waits one frame, so AfterWatchedVideo runs from Unity's coroutine loop rather than inside
    /// the ad's end callback.
    /// </summary>
    private System.Collections.IEnumerator DelayAfterReward()
    {
        yield return null;

        AfterWatchedVideo();
    }


    private void FuncGetCash()
    {
        UiMainPlayerLog.I.SetLog( "+" +m_Value+ " Cash!", 3f );
        // The collider is turned off first so the gift cannot be collected again.
        m_Coll.enabled = false;
        SoundMgr.I.PlaySe( SeType.Rescue );
        GameArchive.I.GetLostCash( m_Value );
        DockFlow.I.UpdateCashText();
        m_GiftObj.SetActive( false );
        m_GiftUi.SetActive( false );
        LocalDataMgr.I.m_GameData.m_HaveGift = false;
        LocalDataMgr.I.m_GameData.m_CountGift ++;
        LocalDataMgr.I.Save( LOCAL_DATA.GameData );

        DockFlow.I.ChangeState( DockFlow.State.Wait );
    }
}
