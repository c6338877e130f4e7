/*
 * Fires a laser in an endless tween cycle: extend, hold, retract, wait. The beam length is scaled
 * once in Start by a per-weapon value.
 */
using DG.Tweening;
using UnityEngine;

public class WeaponLaser : MonoBehaviour
{
	[SerializeField]
	private Transform m_LaserTransf;

	[SerializeField]
	private float m_Interval = 3f;

	[SerializeField]
	private float m_TimeAttack = 1f;

	[SerializeField]
	private float m_Distance = 30f;

	private Transform m_ThisTransf;

	private void Start()
	{
		m_ThisTransf = base.transform;
		m_Distance *= MainManager.I.GetValue02(WEAPON_TYPE.Laser);
		// A random start delay of up to 0.5 seconds keeps lasers from firing in sync.
		DOVirtual.DelayedCall(UnityEngine.Random.Range(0f, 0.5f), delegate
		{
			ShotCycle();
		});
	}

	private void ShotCycle()
	{
		DOTween.Sequence().OnStart(delegate
		{
		}).AppendCallback(delegate
		{
			float distance = Vector2.Distance(m_ThisTransf.position, PlayerControler.I.GetPlayerTransf.position);
			if (distance < CommonDefine.BULLET_KILL_DISTANCE)
			{
				MainManager.I.PlayShotSound(WEAPON_TYPE.Laser);
			}
		})
			.Append(m_LaserTransf.DOScaleY(m_Distance, 0.3f))
			.SetEase(Ease.Linear)
			.Join(m_LaserTransf.DOLocalMoveY(m_Distance / 2f + 1f, 0.3f))
			.SetEase(Ease.Linear)
			.AppendInterval(m_TimeAttack)
			.Append(m_LaserTransf.DOScaleY(0f, 0.2f))
			.SetEase(Ease.Linear)
			.Join(m_LaserTransf.DOLocalMoveY(m_Distance + 1f, 0.2f))
			.SetEase(Ease.Linear)
			.AppendInterval(m_Interval)
			.SetLoops(-1)
			.SetLink(base.gameObject);
	}
}
