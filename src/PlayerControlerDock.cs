/*
 * Moves and turns the player in the dock from stored input. RcvMove, RcvMoveRelease and RcvRotate
 * only record a move vector and an angle, and LateUpdate applies them while DockFlow is in Wait,
 * then clamps the position to the box between m_MinPos and m_MaxPos.
 */
using UnityEngine;

public class PlayerControlerDock : MonoBehaviour
{
    //-----------------------------------
    //シングルトンクラス
    //-----------------------------------
    public static PlayerControlerDock I { get; private set; }

    //メンバ変数
    private float m_RoteZ;

    [SerializeField]private Transform m_PlayerMoveTransf;
    [SerializeField]private Transform m_PlayerRotateTransf;
    [SerializeField]private Transform m_MinPos;
    [SerializeField]private Transform m_MaxPos;
    [SerializeField]private bool      m_NoEditorMode;

    //移動ベクトル
    private Vector2 m_MoveVect = Vector2.zero;

    //移動速度
    [SerializeField]private float m_MoveSpeed = 5f;


    //-----------------------------------
    //Unityコールバック
    //-----------------------------------
    void Awake()
    {
        if( I != null )
        {
            Destroy( this.gameObject );
            return;
        }
        I = this;
    }
    void Start()
    {
    }

    //毎フレーム呼ばれる処理
    void Update()
    {
    }

    //全てのUpdateが処理されたあとに呼ばれる処理
    void LateUpdate()
    {
        // Outside Wait the stored input is kept, but neither movement nor rotation is applied.
        if ( !DockFlow.I.IsCurrentState( DockFlow.State.Wait ) ){ return; }
        
        //速さを求める
        float speed = m_MoveSpeed;

        //移動処理
        m_PlayerMoveTransf.Translate
        ( m_MoveVect.x * speed * SelnobexTime.GetWorldSpeed(),
            m_MoveVect.y * speed * SelnobexTime.GetWorldSpeed(),
            0 );

        //機体の回転
        m_PlayerRotateTransf.rotation = Quaternion.Euler( 0, 0, m_RoteZ );

        //カメラエリア外へ行くのを防止
        Vector2 pos = m_PlayerMoveTransf.position;
        // Clamping each axis keeps the player inside the rectangle; writing back a Vector2 also
        // sets z to 0.
        pos.x = Mathf.Clamp( m_PlayerMoveTransf.position.x, m_MinPos.position.x, m_MaxPos.position.x );
        pos.y = Mathf.Clamp( m_PlayerMoveTransf.position.y, m_MinPos.position.y, m_MaxPos.position.y );
        m_PlayerMoveTransf.position = pos;
    }

    public Transform    GetPlayerTransf{ get{ return m_PlayerMoveTransf; } }

    public void RcvMove( float _x, float _y )
    {
        m_MoveVect = new Vector2( _x, _y );
    }

    public void RcvMoveRelease()
    {
        m_MoveVect = Vector2.zero;
    }

    public void RcvRotate( float _x, float _y )
    {
        float radian = Mathf.Atan2( _y, _x );
        // Atan2 gives the input's angle from +X; subtracting 90 maps straight up (0,1) to 0
        // degrees and right (1,0) to -90. The angle persists after input stops.
        m_RoteZ = radian * Mathf.Rad2Deg - 90f;
    }
}
