/*
 * Fires bullets on a timer while the game is running and no guest is missing, and only when the
 * player is within kill distance. Start works out the firing interval once. Update adds the world
 * speed to a timer, and when the timer passes the interval it invokes the shot event, spawns the
 * bullet and plays the shot sound.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class ShotBullet : MonoBehaviour
{
	[SerializeField]
	private WEAPON_TYPE m_WeaponType;

	[SerializeField]
	private float m_Interval = 0.3f;

	[SerializeField]
	private PLAYER_BULLET m_BulletType = PLAYER_BULLET.SingleShot;

	[SerializeField]
	private Transform m_BulletSpawnPoint;

	[SerializeField]
	private UnityEvent m_ShotAct;

	private Transform m_Transf;

	private float m_Timer;

	private void Start()
	{
		m_Transf = base.transform;
		if (!m_BulletSpawnPoint)
		{
			m_BulletSpawnPoint = m_Transf;
		}
		float rateMultiplier = 1f;
		switch (m_WeaponType)
		{
		case WEAPON_TYPE.SingleShot:
		case WEAPON_TYPE.DubbleShot:
		case WEAPON_TYPE.Penetrate:
		case WEAPON_TYPE.Gatling:
			rateMultiplier = MainManager.I.GetValue02(m_WeaponType);
			break;
		}
		// Dividing by the per-weapon value scales the rate, e.g. 0.3 / 1.5 gives 0.2; weapon types
		// not listed keep a multiplier of 1.
		m_Interval /= rateMultiplier;
		// A random start offset keeps shooters from firing in sync.
		m_Timer = UnityEngine.Random.Range(0f, 1f);
	}

	private void Update()
	{
		if (MainFlow.I.IsGaming && !MainFlow.I.IsGuestMissing)
		{
			m_Timer += SelnobexTime.GetWorldSpeed();
			if (m_Timer > m_Interval)
			{
				float distance = Vector2.Distance(m_Transf.position, PlayerControler.I.GetPlayerTransf.position);
				if (distance < CommonDefine.BULLET_KILL_DISTANCE)
				{
					if (m_ShotAct != null)
					{
						m_ShotAct.Invoke();
					}
					MainManager.I.ShotBullet(m_BulletType, m_BulletSpawnPoint.position, m_Transf.rotation);
					MainManager.I.PlayShotSound(m_WeaponType);
				}
				// The timer resets even when the player is out of range, so a skipped shot still
				// uses up its cycle.
				m_Timer = 0f;
			}
		}
	}
}
