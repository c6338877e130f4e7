/*
 * Runs the pause panel as a two-state machine: None while closed and Wait while open. OpenPause
 * acts only from None, fades the main UI and then enters Wait. Every button handler acts only from
 * Wait, so rapid repeated taps are ignored. Start decides which buttons show in battle or co-op
 * versus other modes. Closing returns the game flow to Gaming only outside those modes and the
 * Result state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPause : StateObjectBase<UiPause, UiPause.State>
{
	public enum State
	{
		None,
		Wait,
	}

	public static UiPause		I { get ; private set ; }
	
	[SerializeField]
	Transform		m_MainPanel;
	[SerializeField]
	CanvasGroup		m_DockButtonCanvas;
	[SerializeField]
	Text			m_MultiText;
	[SerializeField]
	GameObject[]	m_CommonPauseObjs;
	[SerializeField]
	GameObject[]	m_BattlePausePbjs;
	[SerializeField]
	Sprite			m_EndBattleButtonSprite;
	[SerializeField]
	Image			m_GoDockButtonImage;
	[SerializeField]
	GameObject		m_ResetGyroButtonObj;
	[SerializeField]
	GameObject		m_SensitivitySliderObj;
	[SerializeField]
	Slider			m_SensitivitySlider;
	[SerializeField]
	GameObject		m_ShareButtonObj;

	void Awake()
	{
		// The first instance is kept as I; any later copy destroys its own object.
		if( I != null ) {
			Destroy( this.gameObject );
			return;
		}
		I = this;
	}

	void Start()
	{
		// Both states are registered before the ChangeState call at the end of Start, which
		// switches into one of them.
		stateList.Add( new StatePauseNone( this ) );
		stateList.Add( new StatePauseWait( this ) );
		stateMachine = new StateMachine<UiPause>( );
		
		// チュートリアル中SmartPhoneボタン封印
		if( !LocalDataMgr.I.m_TutorialData.m_TutoDock )
		{
			// The dock button is half-transparent and non-interactable until the dock tutorial is
			// done.
			m_DockButtonCanvas.alpha = 0.5f;
			m_DockButtonCanvas.interactable = false;
		}

		// ジャイロならResetGyroボタン表示する
		if( GameArchive.I.IsGyro )
		{
			m_ResetGyroButtonObj.SetActive( true );
		}
		else
		{
			m_ResetGyroButtonObj.SetActive( false );
		}

		// コックピットならSlider表示する
		if( GameArchive.I.IsCockpit )
		{
			m_SensitivitySliderObj.SetActive( true );
			m_SensitivitySlider.value = GameArchive.I.Sensitivity;
		}
		else
		{
			m_SensitivitySliderObj.SetActive( false );
		}

		// ResetGyroボタンは封印しておく
		m_ResetGyroButtonObj.SetActive( false );

		// マルチならボタンを切り替える
		if( GameArchive.I.IsBattle || GameArchive.I.IsCoop )
		{
			// ドッグボタンの見た目切り替える
			m_GoDockButtonImage.sprite = m_EndBattleButtonSprite;

			// Archive用のやつ封印する
			for( int i = 0; i < m_CommonPauseObjs.Length; i++ )
			{
				// In battle or co-op the common objects are hidden and the battle ones shown;
				// otherwise the reverse happens, so only one set is active.
				m_CommonPauseObjs[i].SetActive( false );
			}

			// Battle用のやつ表示する
			for( int j = 0; j < m_BattlePausePbjs.Length; j++ )
			{
				m_BattlePausePbjs[j].SetActive( true );
			}
			
		}
		else
		{
			// Battle用のやつ封印する
			for( int i = 0; i < m_BattlePausePbjs.Length; i++ )
			{
				m_BattlePausePbjs[i].SetActive( false );
			}

			// Archive用のやつ表示する
			for( int j = 0; j < m_CommonPauseObjs.Length; j++ )
			{
				m_CommonPauseObjs[j].SetActive( true );
			}
		}

		// シェアは封印しておく
		m_ShareButtonObj.SetActive( false );

		// The panel starts closed; OpenPause later moves it to Wait.
		ChangeState( State.None );
	}

	/// <summary>
	/// ポーズパネルを開く
	/// </summary>
	public void OpenPause()
	{
		if( !IsCurrentState( State.None ) )			// 瞬間的な複数押し防止
			return;

		// オンライン対戦中だったら注釈追加表示
		if( GameArchive.I.IsCoop )
		{
			if( GameArchive.I.RegionIsJapan() )
			{
				m_MultiText.text = "戦闘から離脱しますか？\n稼いだスコアやキャッシュは保存されません";
			}
			else
			{
				m_MultiText.text = "Will you leave the battle?\nScore and cache you earn will not be saved";
			}
			
		}

		SoundMgr.I.PlaySe( SeType.OpenPanel, 1.0f, 1.0f, 0.0f );
		// The panel is shown by scale rather than by activation; ClosePanel sets the scale back to
		// zero after its fade.
		m_MainPanel.localScale = Vector3.one;

		// The state becomes Wait only when the fade finishes, so the buttons do nothing during the
		// fade. If the flow has reached Result in the meantime, the panel closes at once.
		MainBinder.I.m_MainUiFade.FadeOut( 0.8f, () => {
			ChangeState( State.Wait );

			// Pause開いてる間にResult状態きたとき
			if( MainFlow.I.IsCurrentState( MainFlow.State.Result ) )
			{
				ClosePanel();
			}
		}, 0.5f );
	}

	/// <summary>
	/// ポーズパネルを閉じる
	/// </summary>
	public void ClosePanel()
	{
		if( !IsCurrentState( State.Wait ) )					// 瞬間的な複数押し防止
			return;

		// The state switches to None before the fade, so the buttons stop responding at once and
		// OpenPause can run again.
		ChangeState( State.None );

		MainBinder.I.m_MainUiFade.FadeIn( 0.5f, () => {
			m_MainPanel.localScale = Vector3.zero;
			
			// In battle or co-op, or once the run has reached its result, the game flow state is
			// not changed back to Gaming.
			if( GameArchive.I.IsBattle || GameArchive.I.IsCoop || MainFlow.I.IsCurrentState( MainFlow.State.Result ) )			// Battleはこの状態のままでいい
				return;

			MainFlow.I.ChangeState( MainFlow.State.Gaming );

		} );
	}

	/// <summary>
	/// button trigger : ResumeButton タップしたら
	/// </summary>
	public void PushResume()
	{
		if( !IsCurrentState( State.Wait ) )					// 瞬間的な複数押し防止
			return;

		SoundMgr.I.PlaySe( SeType.Button_Act, 1.0f, 1.0f, 0.0f );
		ClosePanel();
	}

	/// <summary>
	/// button trigger : Replay タップしたら
	/// </summary>
	public void PushReplay()
	{
		if( !IsCurrentState( State.Wait ) )					// 瞬間的な複数押し防止
			return;

		SoundMgr.I.PlaySe( SeType.Button_Act, 1.0f, 1.0f, 0.0f );
		// Switching to None before the retry keeps any other pause button from acting during it.
		ChangeState( State.None );
		MainFlow.I.RcvRetry();
	}

	/// <summary>
	/// UI : ゴーホームボタン
	/// </summary>
	public void PushQuit()
	{
		if( !IsCurrentState( State.Wait ) )					// 瞬間的な複数押し防止
			return;

		SoundMgr.I.PlaySe( SeType.Button_Act, 1.0f, 1.0f, 0.0f );
		ChangeState( State.None );
		MainFlow.I.RcvQuitMainGame();
	}

	/// <summary>
	/// UI : ResetGyroボタン
	/// </summary>
	public void ResetGyro()
	{
		if( !IsCurrentState( State.Wait ) )					// 瞬間的な複数押し防止
			return;

		SoundMgr.I.PlaySe( SeType.Button_Act, 1.0f, 1.0f, 0.0f );
		MainBinder.I.m_MainCameraAct.ResetGyro();
	}

	/// <summary>
	/// UI : 感度Slider変更
	/// </summary>
	public void ChangeSensitivity()
	{
		if( !IsCurrentState( State.Wait ) )					// 瞬間的な複数押し防止
			return;

		// ほぼ１の場合は１に
		if( m_SensitivitySlider.value > 0.98f && m_SensitivitySlider.value < 1.02 )
			m_SensitivitySlider.value = 1f;

		// The value passed here is already snapped: 1.01 becomes 1, while 0.97 passes unchanged.
		GameArchive.I.ChangeSensitivity( m_SensitivitySlider.value );
	}
	

	/// <summary>
	/// pause待機State
	/// </summary>
	public class StatePauseNone : State<UiPause>
	{
		/// <summary>
		/// The closed state does nothing each frame; it only marks the panel as closed for the
		/// guard checks.
		/// </summary>
		public StatePauseNone( UiPause owner ) : base( owner ) {}
		public override void Enter( ) { }
		public override void Execute( ) { }
		public override void Exit( ) { }
	}

	/// <summary>
	/// pauseState
	/// </summary>
	public class StatePauseWait : State<UiPause>
	{
		public StatePauseWait( UiPause owner ) : base( owner ) {}
		public override void Enter( ) { }
		public override void Execute( ) {

			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				// This calls ClosePanel directly, so unlike PushResume no button sound plays.
				Owner.ClosePanel();			// Backのキー押してたらパネル解除する
			}
		}
		public override void Exit( ) { }
	}
}
