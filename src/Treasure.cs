/*
 * A spinning treasure with a green weapon-sensor marker. The first trigger contact from anything
 * but the object named PlayerWeak disables its collider, spawns an enemy group and adds score. It
 * then squashes the treasure and scatters 25 money drops before destroying the treasure and its
 * marker.
 */
using UnityEngine;
using DG.Tweening;

public class Treasure : MonoBehaviour
{
	Transform		m_Transf;
	Collider2D		m_Coll;

	[SerializeField]
	float			m_RotateSpeed	= 10f;
	GameObject		m_WeaponSensor;

	void Start()
	{
		m_Transf = transform;
		m_Coll = GetComponent<Collider2D>();

		m_WeaponSensor = GameObject.Instantiate( MainBinder.I.m_WeaponSensorPrefab, MainBinder.I.m_VoyageSensorTransf, false );
		WeaponSensorEffect weapon_sensor = m_WeaponSensor.GetComponent<WeaponSensorEffect>();
		weapon_sensor.SetSensor( transform, Color.green, 120f );
	}

	void Update()
	{
		// Spinning stops once pickup turns the collider off, so the rotation reset below holds.
		if( m_Coll.enabled )
		{
			m_Transf.Rotate( new Vector3( 0f, 10f, 0f ) * m_RotateSpeed * SelnobexTime.GetWorldSpeed() );
		}
	}

	void OnTriggerEnter2D( Collider2D _coll )
	{
		if( _coll.name == "PlayerWeak" )
			return;

		// The collider is disabled first so that further contacts cannot trigger the reward again.
		m_Coll.enabled = false;
		transform.localRotation = Quaternion.Euler( 0f, 0f, 0f );		// 回転を戻さないとScale戻したときに行方不明になる

		StageMgr.I.SpawnVoyageEnemyGroup();

		MainManager.I.DirectAddMainScore( CommonDefine.VOYAGE_TREASURE_SCORE );

		SoundMgr.I.PlaySe( SeType.Rescue, 1.0f, 1.0f, 0.0f );			// 救助時のSe鳴らす
		UiMainPlayerLog.I.SetLog( "Find Treasure!\nSCORE +" + CommonDefine.VOYAGE_TREASURE_SCORE, 3f );

		m_Transf.DOScaleX( 0f, 0.3f ).SetEase( Ease.InBack );

		m_Transf.DOScaleY( 10f, 0.3f ).SetEase( Ease.InBack ).OnComplete( () =>
		{
			for( int i = 0; i < 25; i++ )
			{
				Vector2 gen_pos = new Vector2( m_Transf.position.x + Random.Range( -10f, 10f ), m_Transf.position.y + Random.Range( -10f, 10f ) );
				// Each drop lands within 10 units of the treasure on each axis.
				MainManager.I.SpawnMoney( EnemyNo.None, gen_pos, ( CommonDefine.VOYAGE_TREASURE_REWARD / 25 ), false );
			}

			if( m_WeaponSensor )
			{
				Destroy( m_WeaponSensor );
			}

			Destroy( gameObject );
		} );
	}
}
