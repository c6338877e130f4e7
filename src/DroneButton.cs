/*
 * Runs a one-shot UI button for a drone. SetDroneButton stores the drone type, shows its icon and
 * registers the button's own Image with StageMgr. PushDroneButton later hands that stored type to
 * MainManager.SetDrone once, then hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneButton : MonoBehaviour
{
	DRONE_TYPE		m_DroneType;
	[SerializeField]
	Image			m_DroneIconImage;
	[SerializeField]
	CanvasGroup		m_ButtonCanvas;

	public bool		m_Used;

	/// <summary>
	/// ドローンボタンの見た目設定
	/// </summary>
	public void SetDroneButton( DRONE_TYPE _type )
	{
		m_DroneType = _type;
		m_DroneIconImage.sprite = CommonDefine.LoadDroneSprite( m_DroneType );

		// ChargeTime用のImage使うので予めリストに登録しておく
		Image button_img = GetComponent<Image>();
		// The Image is registered only when the button object carries one.
		if( button_img )
		{
			StageMgr.I.AddDroneButtonImage( button_img );
		}
	}

	/// <summary>
	/// UI : ドローンボタン
	/// </summary>
	public void PushDroneButton()
	{
		bool success = true;

		if( m_Used )			// 1回使ってたらボタン押せない
		{
			success = false;
		}

		// Presses are allowed only while gaming or paused. Every check feeds one flag, so any
		// number of failed checks plays a single no-action sound.
		if( !MainFlow.I.IsGaming && !MainFlow.I.IsCurrentState( MainFlow.State.Pause ) )
		{
			// マップ状態(Game中, Pause中以外)ならドローンボタン押せない
			success = false;
		}

		if( MainFlow.I.IsGuestMissing )
		{
			success = false;
		}

		if( !success )
		{
			// ※何かしらの理由でドローンボタンが押せなかったときのSe
			SoundMgr.I.PlaySe( SeType.Button_NoAct, 1f, 1f, 0f );
			return;
		}

		// Marked used before calling SetDrone, so a later press is refused by the first check.
		m_Used = true;

		MainManager.I.SetDrone( m_DroneType );

		this.gameObject.SetActive( false );			// ボタンは非表示に
	}
}
