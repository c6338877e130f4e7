/*
 * Gives a cannon barrel a recoil kick on each shot and puts it back at its rest position whenever
 * it is re-enabled.
 */
using DG.Tweening;
using UnityEngine;

public class WeaponCannon : MonoBehaviour
{
	[SerializeField]
	private Transform m_Transf;

	private Vector2 m_BasePos = Vector2.zero;

	private void OnEnable()
	{
		// Zero is treated as not yet recorded, so the first enable stores the rest position.
		if (m_BasePos == Vector2.zero)
		{
			m_BasePos = m_Transf.localPosition;
		}
		else
		{
			m_Transf.localPosition = m_BasePos;
		}
	}

	public void ShotAct()
	{
		// Kicks to local y 3.05 in 0.1 seconds, then eases back to the rest height over 0.5
		// seconds.
		m_Transf.DOLocalMoveY(3.05f, 0.1f).SetEase(Ease.Linear).OnComplete(delegate
		{
			m_Transf.DOLocalMoveY(m_BasePos.y, 0.5f);
		});
	}
}
