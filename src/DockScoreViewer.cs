/*
 * Shows the saved records on a drifting, fading panel. Start formats each record into its TextMesh
 * once, then starts looping tweens that move the panel from m_StartPos to m_EndPos and fade every
 * text from half to zero alpha over the same m_Time. TempAlpha is the shared state the fade tween
 * drives, and its setter repaints all texts. Halfway through the first pass the first entry of
 * m_Child is switched on.
 */
using DG.Tweening;
using UnityEngine;

public class DockScoreViewer : MonoBehaviour
{
    private Transform   m_Transf;

    //メンバ変数
    [SerializeField]private TextMesh    m_SurvivalScoreText;
    [SerializeField]private TextMesh    m_VoyageScoreText;
    [SerializeField]private TextMesh    m_TerraScoreText;
    [SerializeField]private TextMesh    m_SurvivalPlanetScoreText;
    [SerializeField]private TextMesh    m_RescueText;
    [SerializeField]private TextMesh    m_BossText;
    [SerializeField]private TextMesh    m_BattleText;
    [SerializeField]private TextMesh    m_WingmansText;
    /// <summary>
    /// Extra labels that only follow the fade; every text field here must be assigned, since the
    /// TempAlpha setter writes to each.
    /// </summary>
    [SerializeField]private TextMesh[]  m_OtherText;

    [SerializeField]private GameObject[] m_Child;


    //------------------------
    //透明度処理
    //------------------------
    private float   m_Alpha;
    public float TempAlpha
    {
        set
        {
            m_Alpha = value;

            // Sets every text to white at this alpha, replacing any other color on these
            // TextMeshes.
            Color temp = new Vector4( 1, 1, 1, m_Alpha );
            m_SurvivalScoreText.color       = temp;
            m_VoyageScoreText.color         = temp;
            m_SurvivalPlanetScoreText.color = temp;
            m_RescueText.color              = temp;
            m_BossText.color                = temp;
            m_TerraScoreText.color          = temp;
            m_BattleText.color              = temp;
            m_WingmansText.color            = temp;

            for ( int i = 0 ; i < m_OtherText.Length ; i ++ )
            {
                m_OtherText[i].color = temp;
            }
        }
        get
        {
            return m_Alpha;
        }
    }


    [SerializeField]private Vector3 m_StartPos  = Vector3.zero;
    [SerializeField]private Vector3 m_EndPos    = Vector3.zero;
    [SerializeField]private float   m_Time      = 30;


    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    void Start()
    {
        // "#,0" groups thousands and drops decimals under the current culture, e.g. 1234567
        // becomes "1,234,567".
        string s0 = string.Format( "{0:#,0}", LocalDataMgr.I.m_RankingData.NewHighscore );
        string s1 = string.Format( "{0:#,0}", LocalDataMgr.I.m_RankingData.NewHighYoyageScore );
        string s2 = string.Format( "{0:#,0}", LocalDataMgr.I.m_RankingData.NewSurvivePlanet );
        string s3 = string.Format( "{0:#,0}", LocalDataMgr.I.m_GameData.m_RescueNum );
        string s4 = string.Format( "{0:#,0}", LocalDataMgr.I.m_GameData.m_KillBossNum );
        string s5 = string.Format( "{0:#,0}", LocalDataMgr.I.m_RankingData.m_WingmansScore );
        float terra = LocalDataMgr.I.m_RankingData.NewTerraHighScoreTime;
        float terraL = LocalDataMgr.I.m_RankingData.NewTerraLongHighScoreTime;
        int winCount    = LocalDataMgr.I.m_GameData.m_WinCount;
        int loseCount   = LocalDataMgr.I.m_GameData.m_LoseCount;

        m_SurvivalScoreText.text        = s0;
        m_VoyageScoreText.text          = s1;
        m_SurvivalPlanetScoreText.text  = s2;
        m_RescueText.text               = s3;
        m_BossText.text                 = s4;
        // Times are concatenated unformatted, e.g. 12.5 and 40 give "S:12.5sec  L:40sec".
        m_TerraScoreText.text           = "S:" + terra + "sec  L:" + terraL + "sec";
        m_BattleText.text               = 
            "Rating:" + LocalDataMgr.I.m_RankingData.m_DuelRating +
            "\nW: " + winCount + "  L: " + loseCount;

        m_WingmansText.text = s5;

        //transform初期化
        m_Transf            = transform;
        m_Transf.localPosition   = m_StartPos;
        // SetUpdate(true) ignores timeScale, so the panel keeps moving while the game is paused;
        // -1 loops forever, restarting at m_StartPos each pass. Both ends are in local space.
        m_Transf.DOLocalMove( m_EndPos, m_Time ).SetEase( Ease.Linear ).SetUpdate( true ).SetLoops( -1 );

        TempAlpha = 0.5f;
        // Fades from 0.5 to 0 on each loop and jumps back to 0.5 on restart; SetLink kills the
        // tween when this GameObject is destroyed.
        DOTween.To( () => TempAlpha, alpha => TempAlpha = alpha, 0f, m_Time )
        .SetEase( Ease.InOutQuad )
        .SetUpdate( true )
        .SetLoops( -1 )
        .SetLink( gameObject );

        if ( m_Child.Length != 0 )
        {
            // Fires once, halfway through the first pass, e.g. at 15 seconds for the default
            // m_Time of 30; the other m_Child entries are never touched.
            DOVirtual.DelayedCall( m_Time / 2, () =>
            {
                m_Child[0].SetActive( true );
            } ).SetLink( gameObject );
        }
    }
}
