/*
 * Handles the debug panel buttons. Opening the panel pauses time and closing it resumes time. The
 * other handlers forward a debug command to MainManager or toggle its invincibility, weapon-damage
 * and enemy-death flags.
 */
using UnityEngine;

public class UiMainDebug : MonoBehaviour
{
	[SerializeField]
	GameObject		m_MainPanel;
	[SerializeField]
	CanvasGroup		m_DebugButtonCanves;			// とりあえずデバッグボタン見えないようにしておく
	[SerializeField]
	GameObject		m_PlayerWeak;

	/// <summary>
	/// デバッグボタンの開閉
	/// </summary>
	public void SwitchDebugPanel()
	{
		// The toggle follows the panel's active state, so the time scale always matches whether
		// the panel is open.
		if( m_MainPanel.activeSelf )
		{
			m_MainPanel.SetActive( false );
			SelnobexTime.SetTimeScale( 1f );		// ポーズ解除
		}
		else
		{
			m_MainPanel.SetActive( true );
			SelnobexTime.SetTimeScale( 0f );		// ポーズ
		}
	}

	public void SendDebugAddRemain()
	{
		MainManager.I.RcvDebug( MainDebug.AddRemain );
	}
	public void SendDebugManyWeapon()
	{
		MainManager.I.RcvDebug( MainDebug.ManyWeapon );
	}
	public void SendDebugScorex100()
	{
		MainManager.I.RcvDebug( MainDebug.Score_x100 );
	}
	public void SendDebugMoneyx100()
	{
		MainManager.I.RcvDebug( MainDebug.Money_x100 );
	}

	public void UnVisibleDebugButton()
	{
		m_DebugButtonCanves.alpha = 0f;
	}

	public void PushMuteki()
	{
		MainManager.I.m_PlayerMuteki = !MainManager.I.m_PlayerMuteki;
		// The PlayerWeak object stays active only while invincibility is off.
		m_PlayerWeak.SetActive( !MainManager.I.m_PlayerMuteki );
	}

	public void PushNoWeaponDamage()
	{
		MainManager.I.m_NoWeaponDamage = !MainManager.I.m_NoWeaponDamage;
	}

	public void PushNoDeathEnemy()
	{
		MainManager.I.m_NoDeathEnemy = !MainManager.I.m_NoDeathEnemy;
	}
}
