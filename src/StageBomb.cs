using System.Collections;
using UnityEngine;

/// <summary>
/// A bomb: the stage's bomb (set off by a BombSwitch), the player's bomb on MainManager's
/// m_BombTransf (MainManager.PlayerBomb), or the wingman's (MainManager.WingmansBomb). SetBomb
/// arms it where it stands, at its scale; RcvActivateBomb sets it off. Its attack area is a
/// child, so it covers the bomb's position and scale.
/// </summary>
public class StageBomb : MonoBehaviour
{
	[SerializeField] PlayerAttackCollBomb m_AttackColl = null;		// 攻撃エリア
	[SerializeField] ParticleSystem m_BombEffect = null;			// 爆発エフェクト

	bool m_IsArmed;

	public void SetBomb()
	{
		m_AttackColl.gameObject.SetActive(false);
		m_BombEffect.Stop();
		m_IsArmed = true;
	}

	/// <summary>
	/// Only an armed bomb goes off, so a switch touched again during or after the blast does
	/// nothing.
	/// </summary>
	public void RcvActivateBomb()
	{
		if (!m_IsArmed)
		{
			return;
		}
		m_IsArmed = false;

		SoundMgr.I.PlaySe(SeType.StageBomb, 1, 1, 0);
		m_BombEffect.Stop();
		m_BombEffect.Play();
		m_AttackColl.gameObject.SetActive(true);

		StartCoroutine(EndBomb());
	}

	// The coroutine stops if the bomb is deactivated first (StageMgr re-arming or hiding it).
	IEnumerator EndBomb()
	{
		yield return new WaitForSeconds(BombTime);

		m_AttackColl.gameObject.SetActive(false);

		if (IsPlayerBomb)
		{
			// Shield off, bomb usable again, damage taken again; it also hides this bomb.
			MainManager.I.PlayerBombEnd();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	bool IsPlayerBomb
	{
		get { return MainManager.I.PlayerBomb == this; }
	}

	float BombTime
	{
		get
		{
			if (IsPlayerBomb)
			{
				return MainManager.I.TimeBombTIme;
			}
			if (MainManager.I.WingmansBomb == this)
			{
				return MultiCoopMgr.I.m_OtherBombTime;
			}
			return CommonDefine.STAGE_BOMB_DEFAULT_TIME;
		}
	}
}
