using DG.Tweening;
using UnityEngine;

public class PlayerControler : MonoBehaviour
{
	public static PlayerControler I { get; private set; }

	[SerializeField] private float m_MoveSpeed = 5f;
	private Vector2 m_MoveVect = Vector2.zero;
	private float m_RoteZ = 0f;
	[SerializeField] private Transform m_PlayerMoveTransf;
	[SerializeField] private Transform m_PlayerRotateTransf;
	private Rigidbody2D m_PlayerRigid;
	[SerializeField] private bool m_NoEditorMode;

	private int m_PlayerSyncCount;

	void Awake()
	{
		if (I != null)
		{
			Destroy(this.gameObject);
			return;
		}
		I = this;
	}//Awake


	void Start()
	{
		// FixedUpdate, GetVelocity and RcvMoveRelease all use this cached rigidbody.
		m_PlayerRigid = GetComponent<Rigidbody2D>();
	}//Start


	void Update()
	{
	}//Update


	void FixedUpdate()
	{
		if(!MainFlow.I.IsGaming)
		{
			return;
		}
		if(MainFlow.I.IsGuestMissing)
		{
			return;
		}
		float moveSpeed = m_MoveSpeed * MainManager.I.MoveSpeedRate * BuffMgr.I.m_BuffMoveSpeed;
		Vector2 vect = m_MoveVect * moveSpeed;

		if(GameArchive.I.IsCockpit)
		{
			// In cockpit mode the input follows the ship's heading: stick (0,1) at a heading of 90
			// degrees becomes world (-1,0) times the speed.
			Vector3 rotatedVect = Quaternion.Euler(0, 0, m_PlayerRotateTransf.eulerAngles.z) * vect;
			m_PlayerRigid.velocity = rotatedVect;
		}
		else
		{
			m_PlayerRigid.velocity = vect;
		}

		if (!GameArchive.I.IsModeVoyage)
		{ // 右端のバグで移動範囲を制限
			Vector2 v = m_PlayerRigid.position;
			v.x = Mathf.Clamp(
				m_PlayerRigid.position.x,
				StageMgr.I.PlayerMoveMinPos.x,
				StageMgr.I.PlayerMoveMaxPos.x);
			v.y = Mathf.Clamp(
				m_PlayerRigid.position.y,
				StageMgr.I.PlayerMoveMinPos.y,
				StageMgr.I.PlayerMoveMaxPos.y);
			m_PlayerRigid.position = v;
		}

		m_PlayerRotateTransf.rotation = Quaternion.Euler(0, 0, m_RoteZ);

		if (  GameArchive.I.IsBattle
			||GameArchive.I.IsCoop)
		{
			m_PlayerSyncCount++;
			// Sends once every third physics step.
			if(m_PlayerSyncCount >= 3)
			{
				m_PlayerSyncCount = 0;
				if(GameArchive.I.IsBattle)
				{
					MultiBattleMgr.I.SendPlayerPosAndRota(m_PlayerRigid.position, m_RoteZ);
				}
				else
				{
					MultiCoopMgr.I.SendPlayerPosAndRota(m_PlayerRigid.position, m_RoteZ);
				}
			}
		}
	}//FixedUpdate


	public Transform GetPlayerTransf { get { return m_PlayerMoveTransf; } }
	public Transform GetPlayerRotaTransf { get { return m_PlayerRotateTransf; } }

	public Vector2 GetVelocity { get { return m_PlayerRigid.velocity; } }

	public float DistancePlayer(Transform _target)
	{
		return Vector2.Distance(m_PlayerMoveTransf.position, _target.position);
	}//DistancePlayer


	public void RcvMove(float _x, float _y)
	{
		m_MoveVect = new Vector2(_x, _y);
	}//RcvMove


	public void RcvMoveRelease()
	{
		m_MoveVect = Vector2.zero;
		m_PlayerRigid.velocity = Vector2.zero;
	}//RcvMoveRelease


	public void RcvRotate(float _x, float _y)
	{
        if(GameArchive.I.IsCockpit)
        {
            // Cockpit turning accumulates, so an x of 10 adds 2 degrees on each call.
            m_RoteZ += _x * 0.2f;
        }
        else
        {
            // The stick direction sets the angle outright: (0,1) gives 90 degrees minus 90, which
            // is 0, so pointing up means no rotation, and (1,0) gives -90.
            float rad = Mathf.Atan2(_y, _x);
            m_RoteZ = rad * (180 / Mathf.PI) - 90.0f;
        }
	}//RcvRotate
}
