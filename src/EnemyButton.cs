/*
 * Keeps a count of received enemies of one EnemyNo on a UI button. AddEnemy raises the count,
 * capped at the maximum set by SetEnemyButton, and reveals the button if it is hidden. Pressing
 * the button passes the stored count to MultiBattleMgr, clears it and hides the button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyButton : MonoBehaviour
{
	[SerializeField]
	EnemyNo			m_EnemyNo;
	[SerializeField]
	Image			m_ButtonImage;
	[SerializeField]
	SpriteRenderer	m_EnemySprite;
	[SerializeField]
	Text			m_HaveEnemyCountText;
	[SerializeField]
	Text			m_MaxEnemyCountText;

	public int		m_HaveEnemy;
	public int		m_MaxNum;

	public void SetEnemyButton( EnemyNo _enemyNo, int _max )
	{
		m_EnemyNo = _enemyNo;
		m_MaxNum = _max;

		m_MaxEnemyCountText.text = m_MaxNum.ToString();

		m_EnemySprite.sprite = MainManager.I.m_EnemySpriteData[(int)m_EnemyNo].Sprite;
		m_EnemySprite.enabled = true;
	}

	// 敵を受け取る
	public void AddEnemy( int _num = 1 )
	{
		m_HaveEnemy += _num;

		// Clamp example: with max 5 and count 4, AddEnemy(3) gives 7, which is stored as 5.
		if( m_HaveEnemy > m_MaxNum )
		{
			m_HaveEnemy = m_MaxNum;
		}

		m_HaveEnemyCountText.text = m_HaveEnemy.ToString();

		if( !this.gameObject.activeSelf )
		{
			// A button that reappears is moved to the sibling index MainManager provides before it
			// is shown again.
			int hierarchy_index = MainManager.I.m_EnemyButtonLastIndex;
			this.gameObject.transform.SetSiblingIndex( hierarchy_index );

			this.gameObject.SetActive( true );
		}
	}

	// MAX状態か
	public bool IsMax()
	{
		return ( m_HaveEnemy >= m_MaxNum );
	}

	// ボタン色変更
	public void ChangeButtonColor( Color _color )
	{
		m_ButtonImage.color = _color;
	}

	/// <summary>
	/// UI : 敵ボタン
	/// </summary>
	public void PushedEnemyButton()
	{
		// ボタン押せなかったときのSe
		bool is_not_action = false;

		if( !MainFlow.I.IsGaming )
		{
			// マップ状態なら敵ボタン押せない
			is_not_action = true;
		}

		if( !MainManager.I.m_CanUseEnemyButton )
		{
			// StageMgrで使えない指示されてたらボタン押せない
			is_not_action = true;
		}

		// This check runs after the others but returns before any sound, so nothing plays even
		// when they failed.
		if( MainFlow.I.IsGuestMissing )
		{
			// マルチのお出迎え処理中なら何も鳴らさない
			return;
		}

		if( is_not_action )
		{
			SoundMgr.I.PlaySe( SeType.Button_NoAct, 1f, 1f, 0f );
			return;
		}
		
		// The count is sent first and only then reset to zero.
		MultiBattleMgr.I.PushedEnemyButton( m_EnemyNo, m_HaveEnemy );
		m_HaveEnemy = 0;
		m_HaveEnemyCountText.text = m_HaveEnemy.ToString();
		this.gameObject.SetActive( false );
	}
}
