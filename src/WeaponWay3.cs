/*
 * Fires three bullets at once while the game runs and the guest is not missing, at the weapon's z
 * angle plus 45, minus 45 and plus 180 degrees, from spawn points 0 to 2.
 */
using UnityEngine;

public class WeaponWay3 : MonoBehaviour {

	private Transform m_Transf;

	private Quaternion[] _shotVect = new Quaternion[3];
	private float m_Timer;
	[SerializeField]
	private Transform[] m_BulletSpawnPoint;
	[SerializeField]
	private float m_Interval = 0.3f;
	[SerializeField]
	private PLAYER_BULLET m_BulletType = PLAYER_BULLET.SingleShot;

	void Start () {
		float _size = MainManager.I.GetValue02(WEAPON_TYPE.Way3);
		// A larger size factor shortens the interval: 0.3 / 1.5 gives 0.2.
		m_Interval /= _size;
		m_Transf = transform;
		// Starting above the interval makes the first volley fire on the first eligible frame.
		m_Timer = m_Interval + Random.Range(0,0.5f);
	}

	void Update () {
		if( MainFlow.I.IsGaming == false)
			return;

		if( MainFlow.I.IsGuestMissing)
			return;

		// The timer grows by world speed each frame, not by seconds.
		m_Timer += SelnobexTime.GetWorldSpeed();
		if( m_Timer > m_Interval){
			m_Timer = 0;

			//武器の角度
			float _angle = m_Transf.rotation.eulerAngles.z;
			//武器の角度を元に弾を発射する角度を計算
			_shotVect[0] = Quaternion.Euler( 0, 0, _angle + 45);
			_shotVect[1] = Quaternion.Euler( 0, 0, _angle - 45);
			_shotVect[2] = Quaternion.Euler( 0, 0, _angle + 180);

			// Needs at least three spawn points, paired by index with the three angles.
			MainManager.I.ShotBullet( m_BulletType, m_BulletSpawnPoint[0].position, _shotVect[0]);
			MainManager.I.ShotBullet( m_BulletType, m_BulletSpawnPoint[1].position, _shotVect[1]);
			MainManager.I.ShotBullet( m_BulletType, m_BulletSpawnPoint[2].position, _shotVect[2]);

			MainManager.I.PlayShotSound( WEAPON_TYPE.Way3);
		}
	}
}
