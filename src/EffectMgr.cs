/*
 * Sets up a single shared manager that builds object pools in Start and then plays effects from
 * them. One pool per entry of m_EffectDataArray holds particle effects, and one ring of
 * SpriteRenderer "death circles" is kept apart from it. PlayEffect hands out pooled objects in a
 * round-robin and can recolor or resize their particles before they replay. PlayEffectEnemyDeath
 * chooses the circle sizes and the effect type for a dead enemy. DeathEnemyCircle grows a pooled
 * circle with a DOTween scale and hides it again when the tween ends.
 */
using UnityEngine;
using DG.Tweening;
public class EffectMgr : MonoBehaviour
{
	/// <summary>
	/// Size of the death-circle ring. DeathEnemyCircle wraps its index at this count, so a 21st
	/// circle started within the 0.4 s tween restarts the oldest one.
	/// </summary>
	const int DEATH_CIRCLE_POOL_MAX = 20;
	//エフェクトの親
	public enum EffectParent:int
	{
		Free=0,//フリー場所
		PlayerBody=1,//プレイヤーの体
	}
	/// <summary>
	/// Indexed by (int)MAIN_EFFECT, so the entry order must match that enum. Each entry holds its
	/// own pool list and its own m_Count cursor.
	/// </summary>
	[SerializeField] EffectData[] m_EffectDataArray;
	[ SerializeField ] GameObject m_EnemyDeathCommonCockpit;
	[ SerializeField ] Transform[] m_EffectParents;
	[SerializeField] EnemyEffectColor[] m_EnemyDeathColorArray;
	[ SerializeField ] EnemyEffectColor[] m_EnemyDeathColor2Array;

	SpriteRenderer[] m_DeathCirclePool;
	Transform[] m_DeathCircleTransfPool;
	[ SerializeField ] GameObject m_Prefab;
	static public EffectMgr I { get; private set; }
	int m_DeathCirclePoolCount;
	void Awake()
	{
		// The first instance becomes I. A later one removes only this component, not its
		// GameObject.
		if( I != null )
		{
			Destroy( this );
		} else
		{
			I = this;
		}
	}
	void Start()
	{
		//死亡サークルのプール
		m_DeathCirclePool = new SpriteRenderer[ DEATH_CIRCLE_POOL_MAX ];
		m_DeathCircleTransfPool = new Transform[ DEATH_CIRCLE_POOL_MAX ];

		// The prefab is swapped before the pooling loop below, so in cockpit mode the common death
		// pool is built from the cockpit prefab.
		if( GameArchive.I.IsCockpit )
		{
			m_EffectDataArray[ (int)MAIN_EFFECT.EnemyDeathCommon ].m_EffectPrefab = m_EnemyDeathCommonCockpit;
		}

		for( int i = 0; i < DEATH_CIRCLE_POOL_MAX; ++i )
		{
			m_DeathCirclePool[ i ] = Instantiate(
			m_Prefab,
			m_EffectParents[(int)EffectParent.Free],
			false ).GetComponent<SpriteRenderer>();
			m_DeathCircleTransfPool[ i ] = m_DeathCirclePool[ i ].transform;
			m_DeathCircleTransfPool[ i ].localPosition = Vector2.zero;
			m_DeathCirclePool[ i ].enabled = false;
		}

		// Every entry gets m_CanPoolNum inactive copies under its parent. PlayEffect wraps at that
		// same count, so the cursor always stays inside the list.
		for( int i = 0, max = m_EffectDataArray.Length; i < max; ++i )
		{
			int poolNum = m_EffectDataArray[ i ].m_CanPoolNum;
			Transform parentT = m_EffectParents[ (int)m_EffectDataArray[ i ].m_Parent ];
			Vector2 pos = Vector2.zero;
			Quaternion rot = Quaternion.Euler( 0, 0, 0 );

			for( int pNum = 0; pNum < poolNum; ++pNum )
			{
				GameObject setObj = Instantiate(
				m_EffectDataArray[ i ].m_EffectPrefab,
				pos,
				rot,
				parentT );
				m_EffectDataArray[ i ].m_PoolObjs.Add( setObj );
				setObj.SetActive( false );
			}
		}
	}
	public void PlayEffect( MAIN_EFFECT _effect, Vector2 _pos = default( Vector2 ), float RotationZ = 0f, Color _color = default( Color ), float _size = -1f )
	{
		int effectNo = (int)_effect;

		// An entry with no prefab has an empty pool, so it returns here before indexing into it.
		if( m_EffectDataArray[ effectNo ].m_EffectPrefab == null ) return;

		// The cursor picks a slot, then advances and wraps. With m_CanPoolNum 3, calls use slots
		// 0, 1, 2, 0, so a fourth call takes over the first object even if it is still playing.
		GameObject effectObj = m_EffectDataArray[ effectNo ].m_PoolObjs[ m_EffectDataArray[ effectNo ].m_Count ];
		//プールしたオブジェクトを一度Disableすることで、パーティクルがリプレイされるようにする
		effectObj.SetActive( false );
		++m_EffectDataArray[ effectNo ].m_Count;
		if( m_EffectDataArray[ effectNo ].m_Count >= m_EffectDataArray[ effectNo ].m_CanPoolNum )//オブジェクトプールのリミットを超えたら0に戻す
		{
			m_EffectDataArray[ effectNo ].m_Count = 0;
		}

		effectObj.transform.rotation = Quaternion.Euler( 0, 0, RotationZ );
		effectObj.transform.position = _pos;

		//SE入れる場所があるか
		if( m_EffectDataArray[ effectNo ].m_EffectSe != SeType.None )
		{
			SoundMgr.I.PlaySe( m_EffectDataArray[ effectNo ].m_EffectSe );
		}

		// The ParticleSystem is only looked up when something about it will change.
		if( _size > 0f || m_EffectDataArray[ effectNo ].m_ChangeColor || _effect == MAIN_EFFECT.EnemyDeathCommon )
		{
			ParticleSystem particle = effectObj.GetComponent<ParticleSystem>();
			if( particle )
			{
				if( m_EffectDataArray[ effectNo ].m_ChangeColor )
				{
					ChangeEffectColor( particle, _color );

				}
				if( _size > 0f )
				{
					ChangeEffectSize( particle, _size );
				}
			}
		}
		// Activation comes last so that position, rotation and particle settings are already in
		// place when the replay starts.
		effectObj.SetActive( true );
	}
	//エフェクトの色を変える
	void ChangeEffectColor( ParticleSystem _effect, Color _color )
	{
		var main = _effect.main;
		main.startColor = _color;
	}
	void ChangeEffectSize( ParticleSystem _effect, float _size )
	{
		var main = _effect.main;
		// Start size is _size plus a random 0–10. For example, _size 5 gives a start size between
		// 5 and 15.
		main.startSize = ( _size + Random.Range( 0f, 10f ) );
	}
	/// <summary>
	/// Deactivates every active pooled object of this type. m_Count is not reset, so the next
	/// PlayEffect continues from the same slot.
	/// </summary>
	public void DisableEffect( MAIN_EFFECT _type )
	{
		int eTypeInt = (int)_type;
		int max = m_EffectDataArray[ eTypeInt ].m_PoolObjs.Count;
		for( int i = 0; i < max; ++i )
		{
			if( m_EffectDataArray[ eTypeInt ].m_PoolObjs[ i ].activeSelf )
			{
				m_EffectDataArray[ eTypeInt ].m_PoolObjs[ i ].SetActive( false );
			}
		}
	}
	//敵が死んだ演出
	public void PlayEffectEnemyDeath( EnemyNo _enemyNo, Vector2 _pos ,bool _isMutant = false)
	{
		int eNoInt = (int)_enemyNo;
		if( eNoInt >= m_EnemyDeathColorArray.Length )
		{
			eNoInt = Mathf.Clamp( eNoInt, 1, m_EnemyDeathColor2Array.Length - 1 );
		}
		// Offset of up to 1 unit on each axis, used for the second, larger circle.
		Vector2 mutantPlus = new Vector2( Random.Range( -1f, 1f ), Random.Range( -1f, 1f ) );
		// Bosses, elites, these listed types and mutants get circles of 1.5 and 3 and the boss
		// effect, whatever VisibleEffect is. All other enemies get 0.5 and 1, and the common
		// effect only when VisibleEffect is set.
		if( CommonDefine.IsBoss(_enemyNo) || CommonDefine.IsElite(_enemyNo) || _enemyNo == EnemyNo.Pirate || _enemyNo == EnemyNo.Rotater || _isMutant || _enemyNo == EnemyNo.ZakoSpawnerMama )
		{
			DeathEnemyCircle( _pos, 1.5f );
			DeathEnemyCircle( _pos + mutantPlus, 3f );

			PlayEffect( MAIN_EFFECT.EnemyDeathBoss, _pos );
		} else
		{
			DeathEnemyCircle( _pos, 0.5f );
			DeathEnemyCircle( _pos + mutantPlus, 1f );

			if( GameArchive.I.VisibleEffect )
			{
				PlayEffect( MAIN_EFFECT.EnemyDeathCommon, _pos );
			}
		}

	}
	public void DeathEnemyCircle( Vector2 _pos, float _size )
	{
		int no = m_DeathCirclePoolCount;
		//アニメキル
		m_DeathCircleTransfPool[ no ].DOComplete();
		m_DeathCircleTransfPool[ no ].localScale = Vector3.zero;
		m_DeathCircleTransfPool[ no ].position = _pos;
		m_DeathCirclePool[ no ].enabled = true;

		//時期に戻ってもらう
		m_DeathCircleTransfPool[ no ].DOScale( _size, 0.4f ).SetUpdate( true ).SetEase( Ease.Linear ).OnComplete( () =>
		{
			m_DeathCirclePool[ no ].enabled = false;
		} );
		//はじめに戻る
		++m_DeathCirclePoolCount;
		if( m_DeathCirclePoolCount >= DEATH_CIRCLE_POOL_MAX )
		{
			m_DeathCirclePoolCount = 0;
		}
	}
	/// <summary>
	/// Works on the pool that Start creates, so it can only be called after Start.
	/// </summary>
	public void ChangeDeathEnemyCircleSprite( Sprite _sp )
	{
		for( int i = 0; i < m_DeathCirclePool.Length; ++i )
		{
			m_DeathCirclePool[ i ].sprite = _sp;
		}
	}
}
