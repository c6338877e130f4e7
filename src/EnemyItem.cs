/*
 * Moves one collectible enemy pickup, accessed through I. SetAndStartEnemyItem places it, sets its
 * sprite and starts it moving. Update moves it, bounces it off the stage bounds and spins it. A
 * trigger hit from anything but PlayerWeak, or a message from the other player, plays the collapse
 * in GotSomeoneThis.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyItem : MonoBehaviour
{
	[ SerializeField ] Collider2D m_Coll;
	[ SerializeField ] public Transform m_Transf;
	[ SerializeField ] GameObject m_SpriteObj;
	Transform m_SpriteTransf;
	[ SerializeField ] SpriteRenderer m_EnemySprite;
	EnemyNo m_EnemyNo;
	public bool m_IsAlive;
	[ SerializeField ] float m_MoveSpeed = 13f;
	static public EnemyItem I { get; private set; }
	Vector2 m_MoveVect = Vector2.zero;
	void Awake()
	{
		if( I != null )
		{
			// A second instance destroys its whole GameObject.
			Destroy( gameObject );
		} else
		{
			I = this;
		}
	}
	public void SetAndStartEnemyItem( int _enemyNo, Vector2 _pos, Vector2 _startVect )
	{
		if( m_SpriteTransf == null ) m_SpriteTransf = m_SpriteObj.transform;
		// Stops collapse tweens from a previous pickup before scale is reset to one.
		m_Transf.DOKill();
		m_Transf.localScale = Vector3.one;
		m_Transf.position = _pos;
		m_EnemyNo = (EnemyNo)_enemyNo;
		m_MoveVect = _startVect;
		m_SpriteObj.SetActive( true );
		m_IsAlive = true;
		m_Coll.enabled = true;
		SoundMgr.I.PlaySe( SeType.SpawnEnemyItem );
		m_EnemySprite.sprite = MainManager.I.m_EnemySpriteData[ _enemyNo ].Sprite;
		m_EnemySprite.enabled = true;
	}
	void Update()
	{
		if( !m_IsAlive ) return;
		if( !MainFlow.I.IsGaming ) return;
		//移動
		Vector3 moveVect = m_MoveVect * m_MoveSpeed * SelnobexTime.GetWorldSpeed();
		m_Transf.Translate( moveVect );
		// The else-if chain flips at most one axis per frame, setting it to ±1.
		if( m_MoveVect.x > 0f && m_Transf.position.x > StageMgr.I.StageMaxPos.x )
		{
			m_MoveVect.x = -1f;
		} else if( m_MoveVect.x < 0f && m_Transf.position.x < StageMgr.I.StageMinPos.x )
		{
			m_MoveVect.x = 1f;
		} else if( m_MoveVect.y > 0f && m_Transf.position.y > StageMgr.I.StageMaxPos.y )
		{
			m_MoveVect.y = -1f;
		} else if( m_MoveVect.y < 0f && m_Transf.position.y < StageMgr.I.StageMinPos.y )
		{
			m_MoveVect.y = 1f;
		}
		//回転
		m_SpriteTransf.Rotate( new Vector3( 0, 1f, 0f ) * 240f * SelnobexTime.GetWorldSpeed() );
	}
	//マルチプレイで別のプレイヤーが取得した
	public void RcvOtherGetEnmeyItem()
	{
		// Plays the collapse only while the item is still visible.
		if( m_SpriteObj.activeSelf )
		{
			GotSomeoneThis();
		}
	}
	void OnTriggerEnter2D( Collider2D _coll )
	{
		//当たったのがWeakは無視
		if( _coll.name == "PlayerWeak" )
		{
			return;
		}
		SoundMgr.I.PlaySe( SeType.BreakStageItem );
		UiMainPlayerLog.I.SetLog( "You Got it!", 3f );
		GotSomeoneThis();
		MainManager.I.GetEnmeyItem( (int)m_EnemyNo );
	}
	void GotSomeoneThis()
	{
		m_EnemySprite.enabled = false;
		m_Coll.enabled = false;
		transform.localRotation = Quaternion.Euler( 0f, 0f, 0f );
		m_Transf.DOScaleX( 0, 0.3f ).SetEase( Ease.InBack );
		// m_IsAlive stays true until the 0.3 s collapse ends, so the item keeps moving while it
		// shrinks.
		m_Transf.DOScaleY( 10, 0.3f ).SetEase( Ease.InBack ).OnComplete( () =>
		{
			m_SpriteObj.SetActive( false );
			m_IsAlive = false;
		} );
	}
}
