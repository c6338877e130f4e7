/*
 * Runs the dock screen as a state machine with one state object per State value; Start builds
 * those objects, resets the session flags in GameArchive, prepares the UI, garages and dock
 * workers, then enters Wait or Tutorial. While in Wait, the public Push/Rcv methods called by
 * buttons and dock sensors move the flow into a sub-state that opens its panel; every one of those
 * handlers does nothing in any other state. Wait's Enter and Exit turn touch input on and off, so
 * touch works only while the dock itself is active. UpdateRandomShip, UpdateShipName and
 * UpdateCashText are also called back by DockGarage after a ship is bought.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DockFlow : StateObjectBase<DockFlow, DockFlow.State>
{
	/// <summary>
	/// StateIdの定義
	/// </summary>
	public enum State
	{
		/// <summary>
		/// The values match the state objects added in Start one to one and in the same order, None
		/// through Purchase; a new state must be added at the same position in both.
		/// </summary>
		None,
		Init,
		Wait,
		UpGrade,
		GoOut,
		Setting,
		RandomSupport,
		Tutorial,
		WatchAd,
		DuelPrepare,
		SelectPalatte,
		ModuleCard,
		SelectDifficulty,
		DeliveryWeapon,
		Purchase,
	}

	//シリアライズ参照コンポーネント
	[SerializeField]	private Text						m_CashText;
	[SerializeField]	private Text						m_HighscoreText;
	[SerializeField]	private Material					m_WeaponMaterial;
	[SerializeField]	private Material					m_BulletMaterial;
	[SerializeField]	private SpriteRenderer				m_DockBaseSpriteR;
	[SerializeField]	private GameObject					m_DockHumanPrefab;
	[SerializeField]	private Transform					m_DockHumanParent;
	public				MultiTouchReciever					m_Touch;
	[SerializeField]	private TouchController				m_LeftTouch;
	[SerializeField]	private TouchController				m_RightTouch;
	public				Fade								m_DockPanelFade;
	public				Transform							m_DockHumanMinPos;
	public				Transform							m_DockHumanMaxPos;
	public				Transform[]							m_DockHumanTargets;
	[SerializeField]	private Text						m_ShipNameTextMesh;
	[SerializeField]	private DockGarage					m_RentalGarage;
	[SerializeField]	private DockGarage[]				m_SelectRentalGarage;
	[SerializeField]	private TextMesh[]					m_ChangePlayerColorTextMeshArray;
	[SerializeField]	private SpriteRenderer[]			m_ChnagePlayerColorSpriteRarray;
	[SerializeField]	private Image[]						m_ChnagePlayerColorImageArray;
	[SerializeField]	private DockGarage[]				m_GarageArray;
	[SerializeField]	private RectTransform				m_LeftFixityBasPosRect;               
	[SerializeField]	private RectTransform				m_RightFixityBasPosRect;                 
	[SerializeField]	private RectTransform				m_TopUiRect;

	//ダイナミックプロパティ
	/// <summary>
	/// 生成しているダイナミックのトランスフ・リスト
	/// </summary>
	public	List<Transform>		m_DockHumanTransfList			= new List<Transform>();

    public static DockFlow I { get; private set; }

    private void Awake()
    {
        if (I != null)
        { //I is already exist.
            Destroy(this.gameObject); return;
        }

        I = this;
    }
    private void Start()
	{
		// Forces normal speed on entry, so any time scale left over from another scene does not
		// carry into the dock.
		SelnobexTime.SetTimeScale(1.0f);

		//ステートリスト生成
		this.stateList.Add(new StateDockNone(this));
		// Fifteen states are added here, in the same order as the State enum, before the state
		// machine is created and before the first ChangeState at the end of Start.
		this.stateList.Add(new StateDockInit(this));
		this.stateList.Add(new StateDockWait(this));
		this.stateList.Add(new StateDockUpGrade(this));
		this.stateList.Add(new StateDockGoOut(this));
		this.stateList.Add(new StateDockSetting(this));
		this.stateList.Add(new StateDockRandomSupport(this));
		this.stateList.Add(new StateDockTutorial(this));
		this.stateList.Add(new StateDockWatchAd(this));
		this.stateList.Add(new StateDockDuelPrepare(this));
		this.stateList.Add(new StateDockPalette(this));
		this.stateList.Add(new StateDockModuleCard(this));
		this.stateList.Add(new StateDockSelectDif(this));
		this.stateList.Add(new StateDockDeliveryWeapon(this));
		this.stateList.Add(new StateDockPurchase(this));

		// ステートマシーン初期化 
		this.stateMachine = new StateMachine<DockFlow>();

		//プレイヤーの状態を初期化＆GET！
		GameArchive.I.SetBattle(false);
		// Each time the dock opens, battle and coop are switched off and difficulty and mode go
		// back to SpaceTrucker and Main, whatever the last run used.
		GameArchive.I.SetCoop(false);
		GameArchive.I.SetDifficulty(DIFFICULTY.SpaceTrucker);
		GameArchive.I.SetMode(MODE.Main);

		//上部UI描画位置をセット
		SetTopUiPos();

		//色を変更
		this.ChangeDockColor();

		//ハイスコアテキストを更新
		this.m_HighscoreText.text = LocalDataMgr.I.m_RankingData.NewHighscore.ToString();

		//レンタル船の情報を選択しているか
		if (GameArchive.I.CurrentShipType != SHIP_TYPE.None)
		{
			//船名の表示テキストを更新
			this.UpdateShipName();

			//船選択ガレージを削除
			this.m_RentalGarage.DeleteGarage();
			// Hides the buying bays when a rented ship is already held; UpdateRandomShip below
			// does the same hiding again and then builds the rented ship.
			for (int i = 0; i < this.m_SelectRentalGarage.Length; i++)
			{
				this.m_SelectRentalGarage[i].DeleteGarage();
			}
		}
		else
		{

		}

		//ランダムサポート
		UiRandomSupport.I.ChangeSupportText();

		//コントローラーのアンカーを調整
		SetFixityStickPos();

		//構造船のランダム化
		UpdateRandomShip();

		//キャッシュテキストを更新
		this.UpdateCashText();

		//業者生成
		SpawnHuman();

		//BGM再生
		int random = Random.Range(0, 3);
		// The integer Random.Range excludes its upper bound, so random is 0, 1 or 2 and the
		// default case is never reached.
		switch (random)
		{
			case 0: SoundMgr.I.PlayBgm(BgmType.InDock01, 1.0f); break;
			case 1: SoundMgr.I.PlayBgm(BgmType.InDock02, 1.0f); break;
			case 2: SoundMgr.I.PlayBgm(BgmType.InDock03, 1.0f); break;
			default: break;
		}

		//ギフトの演出
		if (LocalDataMgr.I.m_GameData.m_HaveGift)
		{
			// The gift is shown with CommonDefine.GIFT_VALUE when the saved game data says one is
			// held; otherwise it is cleared with a value of 0.
			GiftObj.I.SetGift(true, CommonDefine.GIFT_VALUE);
		}
		else
		{
			GiftObj.I.SetGift(false, 0);
		}

		//ドックチュートリアルの演出
		if (LocalDataMgr.I.m_TutorialData.m_TutoDock)
		{
			// The state is changed last, after every UI element is set up. With m_TutoDock set,
			// the dock goes straight to Wait; otherwise the tutorial state takes over first.
			this.ChangeState(State.Wait);
		}
		else
		{
			this.ChangeState(State.Tutorial);
		}
	}

	//キャッシュテキストと関連UIのVALUE更新を行う
	public void UpdateCashText()
	{
		// Spending cash elsewhere has to call this, so the label, the upgrade setters and the cost
		// text colours of the palette and module card panels all follow the new balance.
		this.m_CashText.text = LocalDataMgr.I.m_GameData.m_Cash.ToString();
		UiUpgrade.I.SetAllSetter();
		UiSelectPalette.I.ChangeCostTextColor();
		UiModuleCard.I.ChangeCostTextColor();
	}

	//ダイナミック・ヒューマンを出現させる
	public void SpawnHuman()
	{
		// Worker count follows the unlock level, kept within 1..50: level 0 spawns 1, level 7
		// spawns 7 and level 80 spawns 50.
		int humanNum = Mathf.Clamp(LocalDataMgr.I.m_GameData.m_ShipUnlockLv, 1, 50);
		for (int i = 0; i < humanNum; i++)
		{
			Vector2 spawnPos = new Vector2(Random.Range(m_DockHumanMinPos.position.x, m_DockHumanMaxPos.position.x),
										   Random.Range(m_DockHumanMinPos.position.y, m_DockHumanMaxPos.position.y));
			// Each worker gets a random point inside the rectangle between the min and max
			// transforms. The list is never cleared here, so calling this again adds more workers
			// on top of the old ones.
			GameObject humanObj = Instantiate(m_DockHumanPrefab, spawnPos, Quaternion.identity, this.m_DockHumanParent);
			m_DockHumanTransfList.Add(humanObj.transform);
		}
	}

	//構造船のランダム化
	public void UpdateRandomShip()
	{
		//船名テキストの更新
		UpdateShipName();

		//レンタル船が存在する場合は非表示
		if (GameArchive.I.CurrentShipType != SHIP_TYPE.None)
		{
			// A rented ship is held: every buying bay is hidden and the rented ship is built at
			// the player-ship spot, and no candidates are drawn.
			this.m_RentalGarage.DeleteGarage();
			for (int i = 0; i < this.m_SelectRentalGarage.Length; i++)
			{
				m_SelectRentalGarage[i].DeleteGarage();
			}

			m_RentalGarage.SetShipTypeForPlayerShip(GameArchive.I.CurrentShipType);
			return;
		}

		//ランダムで出現する為、内部ガレージのIDは0を送る
		this.m_RentalGarage.SetGarage();

		//保存ナンバーを取得する
		int[] currentRentalShipNumberArray = LocalDataMgr.I.m_GameData.m_CurrentRentalShipNo;

		//保存ナンバーが無い場合は新規作成する
		bool regenerate = false;
		//配列自体が空
		if (currentRentalShipNumberArray == null)
		{
			// A null or empty saved array means new candidates are drawn and saved; any other
			// saved array is reused as it stands.
			regenerate = true;
		} //要素数が足りない
		else if (currentRentalShipNumberArray.Length < 1)
		{
			regenerate = true;
		}

		if (regenerate)
		{
			//情報を現在アンロック数と同期させる
			if (LocalDataMgr.I.m_GameData.m_ShipUnlockLv < CommonDefine.SELECT_RENTAL_NUM)
			{
				// The slot count is the smaller of the unlock level and SELECT_RENTAL_NUM. At
				// unlock level 0 the array is empty, so an empty array is saved and the next call
				// draws again.
				currentRentalShipNumberArray = new int[LocalDataMgr.I.m_GameData.m_ShipUnlockLv];
			}
			else
			{
				currentRentalShipNumberArray = new int[CommonDefine.SELECT_RENTAL_NUM];
			}

			//ランダムできめる
			int unlockLv = LocalDataMgr.I.m_GameData.m_ShipUnlockLv;
			List<int> shipNoList = new List<int>();
			// The pool holds ship numbers 1..unlockLv, and slots never outnumber the pool, so
			// every draw has a number to take.
			for (int i = 1; i <= unlockLv; i++)
			{
				shipNoList.Add(i);
			}

			for (int i = 0; i < currentRentalShipNumberArray.Length; i++)
			{
				//要素が足りない場合
				if (i >= m_SelectRentalGarage.Length) break;

				// Each pick is removed from the pool, so the slots never repeat a ship. With
				// unlock level 2 and a larger limit, the two slots get 1 and 2 in random order.
				int shipTypeNo = shipNoList[UnityEngine.Random.Range(0, shipNoList.Count)];
				this.m_SelectRentalGarage[i].SetGarage(shipTypeNo);
				currentRentalShipNumberArray[i] = shipTypeNo;
				shipNoList.Remove(shipTypeNo);
			}

			//生成されたシップ番号を保存
			LocalDataMgr.I.m_GameData.m_CurrentRentalShipNo = currentRentalShipNumberArray;
			// Saving right away keeps the same candidates on later dock visits, until the stored
			// array is empty again.
			LocalDataMgr.I.Save(LOCAL_DATA.GameData);
		}
		else
		{
			//保存ナンバーを表示
			for (int i = 0; i < currentRentalShipNumberArray.Length; i++)
			{
				// Shows the saved numbers, one per selectable bay, in their stored order.
				this.m_SelectRentalGarage[i].SetGarage(currentRentalShipNumberArray[i]);
			}
		}
	}

	//ドック画面上部のUI表示位置をセットする
	public void SetTopUiPos()
	{
		//デフォルトの座標
		Vector2 defaultVec = new Vector2(0, -130);

		//広告オフならば
		if (GameArchive.I.IsNoAds)
		{
			// With ads off the top UI sits at y -20; otherwise it uses the default of -130.
			m_TopUiRect.anchoredPosition = new Vector2(0, -20);
		}
		else
		{
			m_TopUiRect.anchoredPosition = defaultVec;
		}
	}

	//コントローラーの返りアンカーを更新する
	public void SetFixityStickPos()
	{
		// Moves the fixed-stick base rectangles to the anchor positions stored in GameArchive.
		m_LeftFixityBasPosRect.anchoredPosition = GameArchive.I.m_LeftStickAnchor;
		m_RightFixityBasPosRect.anchoredPosition = GameArchive.I.m_RigntStickAnchor;
	}

	/// <summary>
	/// ドック画面の床・部材配色の変更
	/// </summary>
	public void ChangeDockColor()
	{
		//万が一インデックス外になっていたら初期化
		if (LocalDataMgr.I.m_GameData.m_CurrentPaletteNo >= GameArchive.I.m_PaletteArray.Length)LocalDataMgr.I.m_GameData.m_CurrentPaletteNo = 0;
		// An out-of-range palette index is written back as 0 in game data before it is used to
		// index the array; it is not saved here.
		if (LocalDataMgr.I.m_GameData.m_CurrentPaletteNo < 0) LocalDataMgr.I.m_GameData.m_CurrentPaletteNo = 0;
		//現在のパレットNoの値
		Color color = GameArchive.I.m_PaletteArray[LocalDataMgr.I.m_GameData.m_CurrentPaletteNo].m_PlayerColor;
		Color groundColor = GameArchive.I.m_PaletteArray[LocalDataMgr.I.m_GameData.m_CurrentPaletteNo].m_GroundColor;

		//パレット選択画面ならば
		if (GameArchive.I.CurrentSelectPalatte != -1)
		{
			// While a palette is being previewed (CurrentSelectPalatte is not -1), its colours
			// replace the stored palette's colours.
			PaletteData p = GameArchive.I.m_PaletteArray[GameArchive.I.CurrentSelectPalatte];
			groundColor = p.m_GroundColor;
			color = p.m_PlayerColor;
		}
		//色を変更
		this.m_WeaponMaterial.color = color;
		// The weapon and bullet colours are set on Material assets, so every renderer that shares
		// those materials changes along with them.
		this.m_BulletMaterial.color = color;
		this.m_DockBaseSpriteR.color = groundColor;

		//船名も材質色に統一
		for (int i = 0; i < m_ChangePlayerColorTextMeshArray.Length; i++)
		{
			m_ChangePlayerColorTextMeshArray[i].color = color;
		}

		//スプライト・レンダラーもパレットに統一
		for (int i = 0; i < m_ChnagePlayerColorSpriteRarray.Length; i++)
		{
			m_ChnagePlayerColorSpriteRarray[i].color = color;
		}

		//イメージコンポーネントも統一
		for (int i = 0; i < m_ChnagePlayerColorImageArray.Length; i++)
		{
			m_ChnagePlayerColorImageArray[i].color = color;
		}

		//ガレージの船体色も更新
		for (int i = 0; i < this.m_GarageArray.Length; i++)
		{
			// Each garage recolours the ship sprites it built, using the same preview-or-current
			// rule as above.
			this.m_GarageArray[i].ChangeShipColor();
		}
	}

	/// <summary>
	/// Tip's「ヘルプどりがん・フォーラム」ボタンを押した時
	/// </summary>
	public void PushTips()
	{
		//ドック選択中以外は受け付けない
		if (!this.IsCurrentState(State.Wait)) return;

		//ハッシュタグ検索のURLを開く
		string url = "http://twitter.com/search?f=tweets&vertical=default&q=%23BulletVoyage&src=tyah";
		// Opens the hashtag search link in the device's browser; it works only from Wait.
		Application.OpenURL(url);
	}

	public void UpdateShipName()
	{
		//レンタル船が存在する場合は非表示
		if (GameArchive.I.CurrentShipType != SHIP_TYPE.None)
		{
			//テキストの更新
			int remain = LocalDataMgr.I.m_GameData.m_RentalShipRemain;
			// A count above 1 is shown after the name, for example the name followed by " x2";
			// with 1 or fewer only the name is shown, and with no rented ship the text is cleared.
			if (remain > 1)
			{
				m_ShipNameTextMesh.text = CommonDefine.GetShipTypeName(GameArchive.I.CurrentShipType) + " x" + remain;
			}
			else
			{
				m_ShipNameTextMesh.text = CommonDefine.GetShipTypeName(GameArchive.I.CurrentShipType);
			}
		}
		else
		{
			m_ShipNameTextMesh.text = string.Empty;
		}
	}

	//購入ボタンが押された時
	public void PushPurchaseButton()
	{
		//ドック選択中以外は受け付けない
		if (!this.IsCurrentState(State.Wait)) return;

		// Only Wait can open the purchase panel; StateDockPurchase opens it on Enter.
		this.ChangeState(State.Purchase);
	}

	//レンタル候補のガレージを削除する
	public void DeleteGarage()
	{
		// Hides the random bay and every selectable bay; the built ship objects are not destroyed.
		this.m_RentalGarage.DeleteGarage();
		for (int i = 0; i < this.m_SelectRentalGarage.Length; i++)
		{
			this.m_SelectRentalGarage[i].DeleteGarage();
		}
	}
	//================================================================================
	/// <summary>
	/// ドック・オブジェクトからのセンサー入力
	/// </summary>
	public void RcvDockObjSensor(UPGRADE _upgradeType, WEAPON_TYPE _weaponType)
	{
		//ドック選択中以外は受け付けない
		if (!IsCurrentState(State.Wait)) return;

		//アップグレード画面へ
		ChangeState(State.UpGrade);
		// The state changes first, so Wait's Exit stops touch before the upgrade panel opens.
		// StateDockUpGrade does nothing on Enter, so the panel is opened only by this call.
		UiUpgrade.I.RcvOpenUpgrade(_upgradeType, _weaponType);
	}

	//ドック思考サポートの入力を受け取る
	public void RcvRandomSupport()
	{
		//ドック選択画面以外は順方向には処理しない
		if (!this.IsCurrentState(State.Wait)) return;

		//サポートが未定ならば、遷移して開く
		if (GameArchive.I.CurrentSupport == RANDOM_SUPPORT.None)
		{
			// The support can be chosen only once per session. StateDockRandomSupport is empty, so
			// the panel is opened by this call, and a second press only plays the no-action sound.
			this.ChangeState(State.RandomSupport);
			UiRandomSupport.I.OpenPanel();
		}
		else
		{
			//サポートを再設定することはできない
			SoundMgr.I.PlaySe(SeType.Button_NoAct);
		}
	}

	//配色ボタンの入力が来たら、パレット選択画面を開く
	public void RcvPalette()
	{
		//ドック選択画面以外は順方向には処理しない
		if (!this.IsCurrentState(State.Wait)) return;

		// Like the handlers below, this acts only from Wait and leaves opening the panel to the
		// target state's Enter.
		ChangeState(State.SelectPalatte);
	}

	//対決ボタンの入力が来たら、対決準備画面を開く
	public void PushDuel()
	{
		//ドック選択画面以外は順方向には処理しない
		if (!this.IsCurrentState(State.Wait)) return;

		ChangeState(State.DuelPrepare);
	}

	//セッティング画面へ遷移する
	public void RcvSetting()
	{
		//ドック選択画面以外は順方向には処理しない
		if (!this.IsCurrentState(State.Wait)) return;

		ChangeState(State.Setting);
	}

	/// <summary>
	/// ランキングボタン
	/// </summary>
	public void PushRanking()
	{
		//ドック選択画面以外は順方向には処理しない
		if (!this.IsCurrentState(State.Wait)) return;

		//GooglePlayランキング表示
		RankingUtility.ShowLeaderboardUI();

		//タッチ状態をリセット
		this.m_Touch.ResetTouch();
		// The leaderboard is shown without leaving Wait, so Wait's Exit never runs; touches are
		// reset here by hand so none stay held while the overlay is up.
		this.m_LeftTouch.ReleaseTouch();
		this.m_RightTouch.ReleaseTouch();
	}

	/// <summary>
	/// 実績ボタン
	/// </summary>
	public void PushAchievement()
	{
		//ドック選択画面以外は順方向には処理しない
		if (!this.IsCurrentState(State.Wait)) return;

		//実績画面表示
		RankingUtility.ShowAchievementsUI();

		//タッチ状態をリセット
		this.m_Touch.ResetTouch();
		this.m_LeftTouch.ReleaseTouch();
		this.m_RightTouch.ReleaseTouch();
	}

	//ゲート画面へ進む
	public void RcvGoOut()
	{
		//ドック選択画面以外は順方向には処理しない
		if (!this.IsCurrentState(State.Wait)) return;

		// Enter of GoOut stops the BGM and loads the Main scene.
		ChangeState(State.GoOut);
	}
	//================================================================================

	//======================================
	// ステートクラス定義
	//======================================
	public class StateDockNone : State<DockFlow>
	{
		/// <summary>
		/// None and Init do nothing in any phase.
		/// </summary>
		public StateDockNone(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}


	public class StateDockInit : State<DockFlow>
	{
		public StateDockInit(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockWait : State<DockFlow>
	{
		public StateDockWait(DockFlow owner) : base(owner) { }

		/// <summary>
		/// Entering Wait from any sub-state turns dock touch input back on.
		/// </summary>
		public override void Enter()
		{
			//タッチ再開
			Owner.m_Touch.TouchCantOnOff(false);
		}

		public override void Execute()
		{
			//設定に移行する
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape (the Android back key in Unity) opens settings from Wait without going
				// through RcvSetting's check, since this already runs only in Wait.
				Owner.ChangeState(State.Setting);
			}
		}

		public override void Exit()
		{
			//タッチを止める
			Owner.m_Touch.TouchCantOnOff(true);
			// Leaving Wait blocks touches and releases both sticks, so a stick held at the moment
			// of the switch does not stay pressed inside a panel.
			Owner.m_LeftTouch.ReleaseTouch();
			Owner.m_RightTouch.ReleaseTouch();
		}
	}

	public class StateDockUpGrade : State<DockFlow>
	{
		public StateDockUpGrade(DockFlow owner) : base(owner) { }

		/// <summary>
		/// Empty: the upgrade panel is opened by RcvDockObjSensor.
		/// </summary>
		public override void Enter()
		{
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockGoOut : State<DockFlow>
	{
		public StateDockGoOut(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			//BGMを消す
			SoundMgr.I.StopBgm(2.0f);
			// Stops the BGM and then requests the Main scene, in that order.
			SceneSelecter.I.ChangeScene(SCENE.Main);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockSetting : State<DockFlow>
	{
		public StateDockSetting(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			// Opens the settings panel on entry; the state does not leave by itself.
			SettingUI.I.OpenSettingPanel();
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockRandomSupport : State<DockFlow>
	{
		public StateDockRandomSupport(DockFlow owner) : base(owner) { }

		/// <summary>
		/// Empty: the panel is opened by RcvRandomSupport.
		/// </summary>
		public override void Enter()
		{
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockTutorial : State<DockFlow>
	{
		public StateDockTutorial(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
		}

		public override void Execute()
		{
			//チュートリアルが開始したら、
			//表示されなくなるまでは何も動作を受け付けない
			if (UiTutoDock.I.IsCurrentState(UiTutoDock.State.None))
			{
				// Checked every frame: whenever the tutorial UI is back in its None state while
				// the dock is still in Tutorial, the panel is opened again.
				UiTutoDock.I.OpenPanel();
			}
		}

		public override void Exit()
		{
		}
	}

	public class StateDockWatchAd : State<DockFlow>
	{
		public StateDockWatchAd(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{

		}
	}

	public class StateDockDuelPrepare : State<DockFlow>
	{
		public StateDockDuelPrepare(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			// This state and the panel states after it only open their panel on Enter; none of
			// them changes the dock state itself.
			UiDuelPrepare.I.OpenPanel();
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockPalette : State<DockFlow>
	{
		public StateDockPalette(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			UiSelectPalette.I.OpenPanel();
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}
		
	public class StateDockModuleCard : State<DockFlow>
	{
		public StateDockModuleCard(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			UiModuleCard.I.OpenPanel();
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockSelectDif : State<DockFlow>
	{
		public StateDockSelectDif(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			UiSelectDifficulty.I.OpenPanel();
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	public class StateDockDeliveryWeapon : State<DockFlow>
	{
		public StateDockDeliveryWeapon(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			UiDeliveryWeapon.I.OpenPanel();
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}

	//パーツ購入・素材交換パネルを表示
	public class StateDockPurchase : State<DockFlow>
	{
		public StateDockPurchase(DockFlow owner) : base(owner) { }

		public override void Enter()
		{
			UiPurchase.I.OpenPanel();
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
		}
	}


}
