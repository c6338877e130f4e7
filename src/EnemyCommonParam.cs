/*
 * Holds the per-enemy HP, spawn state and colliders. Awake scales m_MaxHp by difficulty once.
 * Every OnEnable then runs Init, which computes the current HP from the stage, mode, boss and
 * mutant rules and plays a grow-in tween. Only when that tween ends do the colliders turn on and
 * m_StartAct fire. Damage reduces HP and handles co-op messages and kill reporting, then DeleteObj
 * deactivates the object for reuse.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

//全ての敵が持つパラメータ
//スクリプトが生成された時にマネージャーから設定して上げなければならない
public class EnemyCommonParam : MonoBehaviour
{
	/// <summary>
	/// Placeholder HP for a boss on a co-op guest. Damage restores it whenever HP falls below
	/// 90000, so on the guest the boss never reaches zero through Damage.
	/// </summary>
	const int BOSS_MULTI_LIFE_SET = 100000;
	public EnemyNo MyEnmeyNo;
	int m_EnemyNoInt;//相手へ送信用
	public int m_Index;//相手へ送信用
	public bool m_FromEnemyButton;//相手へ送信用
	[ SerializeField ] Collider2D[] m_Colls;
	public int m_Hp = 100;
	public int m_MaxHp = 100;
	[ SerializeField ] UnityEvent m_StartAct;
	public float m_Hankei;
	public bool m_CanMove;
	public Transform m_ThisTransf;
	public bool m_IsMutation;


	/// <summary>
	/// Runs once per object, so re-enabling a pooled enemy does not compound the factor. For
	/// example, 100 on HellsVoyager becomes 220, while other difficulties leave it unchanged.
	/// </summary>
	void Awake()
	{
		//難易度補正
		switch( GameArchive.I.CurrentDifficulty )
		{
			case DIFFICULTY.SpaceTrucker:
				m_MaxHp = (int)( m_MaxHp * 0.7f );
			break;
			case DIFFICULTY.GaracticAce:
				m_MaxHp = (int)( m_MaxHp * 1.5f );
			break;
			case DIFFICULTY.HellsVoyager:
				m_MaxHp = (int)( m_MaxHp * 2.2f );
			break;
		}
		// Cached int form of the enemy number, used as the id in co-op send calls.
		m_EnemyNoInt = (int)MyEnmeyNo;
	}
	/// <summary>
	/// Because Init runs on every enable, a reused enemy gets fresh HP, disabled colliders and a
	/// new spawn tween.
	/// </summary>
	void OnEnable()
	{
		//マネージャーからスポーンすると、ｗkのHPはゲーム中設定では決まらない
		Init();
	}
	void Init()
	{
		if( m_ThisTransf == null )
		{
			m_ThisTransf = transform;
		}
		m_CanMove = false;
		SetColl( false );

		if( CommonDefine.IsElite(MyEnmeyNo) )
		{
			//ゾンビ無制限なので、計算式を変更
			if( GameArchive.I.IsModeZone )
			{
				// Example: m_MaxHp 200 with ZoneScore 40 gives 200 × (1 + 1.0) = 400.
				m_Hp = (int)( m_MaxHp * ( 1f + ( 0.025f * MainManager.I.ZoneScore ) ) );
			} else
			{
				m_Hp = (int)( m_MaxHp * StageMgr.I.EnemyHpRate );
			}
		} else
		{
			m_Hp = (int)( m_MaxHp * StageMgr.I.EnemyHpRate * MainManager.I.EnemyHpRateForTagTeam );
		}
		//ボスのみの計算
		if( CommonDefine.IsBoss(MyEnmeyNo) )
		{
			//テラ方面は固定値
			if( GameArchive.I.IsModeTowardsTerra )
			{
				m_Hp = m_MaxHp;
			} else
			{
				// Overwrites the value computed above. For example, MaxHp 10000, rate 1, tag-team
				// 2 and 3 weapons give 10000 × 1 × 1 + 3 × 500 × 2 = 13000.
				m_Hp = (int)( m_MaxHp * StageMgr.I.EnemyHpRate * ( MainManager.I.EnemyHpRateForTagTeam / 2f ) );
				m_Hp += (int)( MainManager.I.EquipedWeaponNum * 500 * MainManager.I.EnemyHpRateForTagTeam );
			}
			if( GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost )
			{
				m_Hp = BOSS_MULTI_LIFE_SET;
			}
		}
		float scaleVal=1f;
		if( m_IsMutation )
		{
			scaleVal=CommonDefine.ENEMY_MUTANT_SIZE;
			// Mutants get ten times the final HP; a co-op guest's boss keeps the sentinel, since
			// the host holds its real HP.
			if( !( CommonDefine.IsBoss(MyEnmeyNo) && GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost ) )
				m_Hp *= 10;
		}

		//大きさ変更
		if( MyEnmeyNo == EnemyNo.ZakoFighter )
		{
			//ギャラク２面ボスの雑魚のみ特殊
			m_ThisTransf.localScale = Vector3.zero;
			// ZakoFighter can move during its 0.3 s grow. Other enemies wait for the tween to
			// finish. In both cases the colliders turn on only when the tween ends.
			m_CanMove = true;
			m_ThisTransf.DOScale( scaleVal, 0.3f ).SetEase( Ease.InSine ).OnComplete( () =>
			{
				SetColl( true );
				// The object may have been deactivated while the tween was running, so the start
				// action is skipped in that case.
				if( m_StartAct != null && gameObject.activeSelf )
				{
					m_StartAct.Invoke();
				}
			} );
		} else
		{
			m_ThisTransf.localScale = Vector3.zero;
			m_ThisTransf.DOScale( scaleVal, MainManager.I.m_SpawnEnemyDirectTime ).SetEase( Ease.InSine ).OnComplete( () =>
			{
				m_CanMove = true;
				SetColl( true );
				if( m_StartAct != null && gameObject.activeSelf )
				{
					m_StartAct.Invoke();
				}
			} );
		}
	}
	void Update()
	{
		// A stunned or still-spawning enemy also skips the per-frame check.
		if( !MainFlow.I.IsGaming ) return;//ゲーム中だけ動く
		if( !m_ThisTransf ) return;//ゲーム中に消える場合がある
		if( !m_CanMove ) return;

		MainManager.I.CheckTriggerEnter( this );//乗っているかの処理

	}
	//当たり判定の切り替え
	void SetColl( bool _act )
	{
		for( int i = 0; i < m_Colls.Length; ++i )
		{
			m_Colls[ i ].enabled = _act;
		}
	}
	void DeleteObj()
	{
		// Clearing the mutation flag stops a reused object from staying a mutant. ZakoSpawner
		// releases 6 fighters (10 on HellsVoyager) within ±4 units on x and y before it hides.
		m_IsMutation = false;
		SetColl( false );
		switch( MyEnmeyNo )
		{
			case EnemyNo.ZakoSpawner:
				int spawnFighterNum = 6;
				if( GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager )
				{
					spawnFighterNum = 10;
				}
				for( int i = 0; i < spawnFighterNum; ++i )
				{
					Vector2 instPos = m_ThisTransf.position + new Vector3( Random.Range( -4f, 4f ), Random.Range( -4f, 4f ), 0f );
					EnemyMgr.I.InstanceEnemy( EnemyNo.ZakoFighter, instPos, false );
				}
				break;
		}
		gameObject.SetActive( false );
	}

	public void Stun( float _time )
	{
		//スタン入れる
		if( m_CanMove )
		{
			m_CanMove = false;
			DOVirtual.DelayedCall( _time, () =>
			{
				m_CanMove = true;
			} ).SetUpdate( false );
		}
	}
	public bool Damage( int _value )
	{
		// Returns true only on the hit that kills. An enemy already at or below zero returns false
		// and ignores further damage.
		if( m_Hp <= 0 ) return false;
		m_Hp -= _value;
		if( CommonDefine.IsBoss(MyEnmeyNo) && GameArchive.I.IsCoop && !MultiCoopMgr.I.IsHost && m_Hp < 90000 )
		{
			MultiCoopMgr.I.SendBossDamage( m_EnemyNoInt,m_Index );
			m_Hp = BOSS_MULTI_LIFE_SET;
		}
		if( m_Hp <= 0 )
		{
			// The death is only broadcast while the co-op state is Multi.
			if(GameArchive.I.IsCoop && MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi)
			{
				MultiCoopMgr.I.SendEnemyDeath(m_EnemyNoInt,m_Index);
			}			
			MainManager.I.RcvKillEnemy( MyEnmeyNo, transform.position, m_FromEnemyButton,m_IsMutation );
			if( MyEnmeyNo == EnemyNo.Pirate )
			{
				AiPirate pirate = GetComponent<AiPirate>();
				pirate.Death();//破壊
			}
			DeleteObj();
			return true;
		}
		return false;
	}
	//マルチで相手の攻撃で死亡
	public void DeadFromCoopOther()
	{
		// Setting HP to 0 makes later Damage calls return false. Nothing is sent back to the other
		// player.
		m_Hp = 0;
		MainManager.I.RcvKillEnemy( MyEnmeyNo, transform.position, false,false );
		DeleteObj();
	}	
}
