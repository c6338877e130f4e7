/*
 * Gathers scene object references assigned in the Inspector so other scripts can reach them
 * through the static I. EnemyMgr and MainCameraAct, for example, read m_PlayerTransf, m_TerraTranf
 * and m_MainCameraFollow through it. There is no logic beyond the singleton setup; fields stay
 * null unless set in the scene, and readers need this Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// MainSceneのpublic変数を管理する
/// </summary>
public class MainBinder : MonoBehaviour
{

  /// <summary>プレイヤーオブジェクトのトランスフォーム</summary>
  public Transform m_PlayerTransf;
  public GameObject m_PlayerSpriteObj;
  /// <summary>プレイヤーHPText</summary>
  public Text m_PlayerHp;
  /// <summary>スパイク生成親トランスフォーム</summary>
  public Transform m_SpikeParentTranf;
  /// <summary>世界最背面に行くカメラのトランスフォーム /// </summary>
  public Transform m_MainCameraTransf;
  /// <summary>ステージ生成親</summary>
  public Transform m_StageTransf;
  /// <summary>カメラが追跡する座標物体</summary>
  public Transform m_CameraFollowObj;
  /// <summary>プレイヤーの壁壁 </summary>
  public Transform m_WallObj;
  /// <summary>ワーポエフェクト</summary>
  public ParticleSystem m_WarpEffect;
  /// <summary>「入れ」の表示</summary>
  public Text m_ZoneText;
  /// <summary>リズムを刻むパーティクル</summary>
  public RythmParticle m_BackGroundEffect;
  /// <summary>武器情報を表示するUI群</summary>
  public UiWeaponStats m_WeaponStats;
  /// <summary>インディケータープレイヤー追跡座標</summary>
  public FollowPos m_BackGroundEffectFollow;
  /// <summary>メインカメラ追跡座標</summary>
  public FollowPos m_MainCameraFollow;

  /// <summary>ワープ中に背景を隠すマスク用オブジェクト</summary>
  public Transform m_WarpGroundMaskTransf;

  /// <summary>ステージアイテム取得UIを表示するテキスト</summary>
  public Text m_StageItemText;
  /// <summary>ステージアイテム取得UIを表示するテキストのフォローオブジェクト</summary>
  public RectFollowTransform m_StageItemFollowText;

  /// <summary>ボヤージュ中、長距離攻撃武器捨て待機フラグ</summary>
  public GameObject m_VoyageStarEffect;
  /// <summary>メインモード中、長距離攻撃武器捨て待機フラグ</summary>
  public GameObject m_MainStarEffect;
  /// <summary>ステージの最大値を表示する枠 </summary>
  public Transform m_StageMinMaxTransf;
  /// <summary>ステージ終了時に表示するオブジェクト </summary>
  public GameObject m_StageScoreObj;
  /// <summary>ステージ時間を表示するオブジェクト </summary>
  public GameObject m_TimeBarObj;
  /// <summary>メイン終了時に表示するオブジェクト </summary>
  public GameObject m_MainScoreObj;
  /// <summary>ミサイルUIの空き部分を表示継続させるプレハブ </summary>
  public GameObject m_WeaponSensorPrefab;
  /// <summary>ミサイルUIの空き部分を表示継続させるオブジェクト用親トランスフォーム</summary>
  public Transform m_VoyageSensorTransf;
  /// <summary>メイン画面UIのフェード用スクリプト </summary>
  public Fade m_MainUiFade;
  /// <summary>ボスタコ型ドローンのオブジェクトトランス </summary>
  public Transform m_TerraTranf;
  /// <summary>ボスタコ型ドローンまでのライン </summary>
  public LineRenderer m_TerraWay;
  /// <summary>敵生成ボタンのグループキャンバス </summary>
  public CanvasGroup m_EnemyButtonGroupCanvas;
  /// <summary>決闘者UI一式 </summary>
  public GameObject m_DuelistStats;
  /// <summary>決闘者モード時の残数 </summary>
  public Text m_DuelistRemainText;
  /// <summary>決闘者モード時の爆弾所持数 </summary>
  public Text m_DuelistBombext;
  /// <summary>決闘者モード時のドローン数 </summary>
  public Text m_DuelistDroneText;
  /// <summary>決闘者モード時の名前表示 </summary>
  public Text m_DuelistNameText;

  /// <summary>画面中央のポーズボタンのロボトフォーム </summary>
  public RectTransform m_PauseButtonRect;
  /// <summary>対戦時「こうしん中」テキストのオブジェクト </summary>
  public GameObject m_ConnectingTextObj;
  /// <summary>ステージオブジェクト </summary>
  public GameObject m_StageObj;

  /// <summary>水星で対戦する際の強制ネームテキストオブジェクト </summary>
  public GameObject m_MultiTitleTextObj;

  /// <summary>水星行きネガティブフィルター</summary>
  public SpriteRenderer m_NegativeFilter;
  /// <summary>メインカメラの移動制御</summary>
  public MainCameraAct m_MainCameraAct;

  /// <summary>ワープのジェット噴射オブジェクト</summary>
  public GameObject m_WarpJetObj;

  /// <summary>
  /// A CanvasGroup lets the time-bar UI's alpha, interactivity and raycast blocking be set
  /// together.
  /// </summary>
  public CanvasGroup m_TimeBarCanvasG;


  public static MainBinder I { get; private set; }
  private void Awake()
  {
    if (I != null) { Destroy(this.gameObject); return; }
    I = this;
  }
}
