/*
 * Runs a two-player co-op session over Photon. On start it connects and retries until it reaches
 * the lobby, then joins a random room whose lobby properties match, or creates a two-seat room and
 * becomes the host. When the partner arrives it spawns a proxy object for them. To change stage,
 * the host first writes the next stage's data into the room's custom properties and then sends an
 * RPC, and the guest rebuilds the same stage from those properties when the RPC arrives. Most
 * gameplay events are mirrored by Send/Rcv method pairs that transmit only while
 * m_CurrentCoopState is Multi. Pauses, disconnects and host death lead to solo play, the result
 * screen or the dock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Scene singleton driven by Photon callbacks and by gameplay code calling its Send methods, with
/// the partner calling its PunRPC methods.
/// </summary>
public class MultiCoopMgr : Photon.MonoBehaviour {

	public static MultiCoopMgr I{
		get;
		private set;
	}

	/// <summary>
	/// Set to Wait when the partner appears (host in OnPhotonPlayerConnected, guest in
	/// OnJoinedRoom), and to Solo or SoloAfterMulti in FuncOtherDisconnect; most senders return
	/// early unless it is Multi.
	/// </summary>
	public CoopState m_CurrentCoopState;
	/// <summary>
	/// Assigned only in OnCreatedRoom, so it stays false for a player who joined someone else's
	/// room.
	/// </summary>
	public bool IsHost;
	/// <summary>
	/// Partner's bomb count as last reported through RcvBombNum.
	/// </summary>
	public int m_OtherBombNum;
	//ゲストが踏んだステージの作（敵フォーメーション用)
	public int[] m_NextIndexNoEnemy;
	EnemyGroupData[] m_EndlessEnemyGroupCash;

	//ゲストに送るステージデータ
	public CoopStageData m_CurrentCoopStageData = new CoopStageData();

	[SerializeField]
	PhotonView m_PhotonView;
	/// <summary>
	/// Null until SpawnOtherPlayer runs; FuncOtherDisconnect's host branch and RcvPlayerPosAndRota
	/// check it before use.
	/// </summary>
	OtherPlayer m_OtherPlayerObj;
	Transform m_OtherPlayerTransf;
	[SerializeField]
	GameObject m_OtherPlayerPrefab;

	//Uiパーツ===============
	[SerializeField]
	Text m_CoopTitleText;
	[SerializeField]
	Text m_OtherPlayerNameTitleText;
	[SerializeField]
	Animator m_BattleTitleAnim;
	[SerializeField]
	Transform m_DummyBombTrnasf;
	[SerializeField]
	ParticleSystem m_SnedDroneEffect;
	[SerializeField]
	RectFollowTransform m_RectFollow;
	[SerializeField]
	CoopChatIcon m_ChatIconClass;
	[SerializeField]
	CanvasGroup m_ChatButtonCanvas;

	[SerializeField]
	Transform m_WallDestroyer;
	//=====================

	//相手のボムの範囲と時間
	public float m_OtherBombRate = 1f;
	public float m_OtherBombTime = 1f;

	/// <summary>
	/// Chat cooldown flag, set in SendChat and cleared one second later.
	/// </summary>
	bool m_NoChat;
	/// <summary>
	/// Set by OnJoinedLobby and polled by the retry coroutine.
	/// </summary>
	bool m_InLobby;
	Coroutine m_CheckLobby;

	#region Mono
	void Awake(){
		if (I != null) {
			Destroy (gameObject);
			return;
		}
		I = this;
	}

	/// <summary>
	/// Non-co-op sessions remove this manager. Otherwise it shows the chat button and the
	/// connecting text, and starts the retry watchdog before the first connect attempt.
	/// </summary>
	void Start () {
		if (!GameArchive.I.IsCoop) {
			Destroy (gameObject);
			return;
		}

		m_ChatButtonCanvas.gameObject.SetActive (true);

		m_CoopTitleText.text = "Survive Planets";

		//Uiを有効化
		MainBinder.I.m_ConnectingTextObj.SetActive (true);

		m_CheckLobby = StartCoroutine(CheckAndRetryJoinLobby ());

		//コネクションに
		PhotonNetwork.ConnectUsingSettings (GameArchive.I.m_OnlineVersionCoop);
	}

	//ロビーに入れているか確認する
	IEnumerator CheckAndRetryJoinLobby(){
		// Waits in real time, so a zero time scale does not stall retries, and calls
		// ConnectUsingSettings again every 4 seconds until OnJoinedLobby sets m_InLobby.
		while(!m_InLobby){
			yield return new WaitForSecondsRealtime (4f);
			if (!m_InLobby) {
				Debug.Log ("ロビーに接続出来ません。リトライします");
				PhotonNetwork.ConnectUsingSettings (GameArchive.I.m_OnlineVersionCoop);
				continue;
			} else {
				// Reached only if the flag turns true between the wait and the check; the
				// coroutine stops itself here rather than at the next loop test.
				StopCoroutine (m_CheckLobby);
			}
		}
	}

	//アプリを閉じたりしたとき用
	void OnApplicationPause(bool pauseStatus){
		// Acts only when the app goes to the background, not when it resumes.
		if (pauseStatus) {
			bool disconnect = true;

			// Connection is kept in SoloAfterMulti, or in Solo past planet 10, where
			// SendChangeStage has already closed the room; e.g. Solo at stage 11 stays connected,
			// Solo at stage 5 disconnects.
			if (m_CurrentCoopState == CoopState.SoloAfterMulti) {
				disconnect = false;
			} else if (m_CurrentCoopState == CoopState.Solo && MainManager.I.CurrentStageNo > 10) {
				disconnect = false;
			}

			if (disconnect) {
				DisconnectCoop ();
				//ホストなら
				if (IsHost) {
					// The host keeps playing alone through the same path as a partner leaving, and
					// time scale is restored in case a guest-side freeze left it at 0.
					FuncOtherDisconnect ();
					SelnobexTime.SetTimeScale (1f);
				} else {
					//ゲストなら、1～Planet目ならドックへ。そうでないならリザルト画面へ
					if (MainManager.I.CurrentStageNo > 1) {
						MainFlow.I.ChangeState (MainFlow.State.Result);
					} else {
						SceneSelecter.I.ChangeScene (SCENE.Dock, 1f);
					}
				}
			}

		}
	}

	//相手が切断した時
	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer){
		// The 1-second delay ignores time scale, so it still fires while a guest is frozen at time
		// scale 0.
		DOVirtual.DelayedCall (1f, () => {
			m_OtherPlayerObj.visibleAllSprite (false);
			FuncOtherDisconnect ();
		}, true);
	}

	//接続していない場合相手がいない処理をする
	public bool CheckOtherPlayerIn(){
		// Offline mode or fewer than two players counts as absent. In that case the partner-left
		// handling runs as a side effect and false is returned, so callers abort their send or
		// receive.
		bool notIn = false;
		if (PhotonNetwork.offlineMode) {
			notIn = true;
		} else if (PhotonNetwork.room.PlayerCount < 2) {
			notIn = true;
		}

		if (notIn) {
			FuncOtherDisconnect ();
			return false;
		} else {
			return true;
		}
	}

	//相手が抜けた時の処理
	void FuncOtherDisconnect(){

		//実際の運用では切れないはずだが、ゲームオーバーで切断したものとして認識されたとき
		if (MainFlow.I.IsCurrentState (MainFlow.State.Result)) {
			return;
		}

		if(GameArchive.I.RegionIsJapan()){
			CommonDialog.I.AddText ("僚機が離脱しました",3f);
		} else {
			CommonDialog.I.AddText ("The partner left the room.", 3f);
		}
		if (IsHost) {
			// A host still waiting alone has no partner object yet.
			if (m_OtherPlayerObj) m_OtherPlayerObj.visibleAllSprite (false);
			// Host state changes: Multi becomes SoloAfterMulti and Wait becomes Solo, and both
			// reset the co-op HP rate; any other state is left unchanged.
			if (m_CurrentCoopState == CoopState.Multi) {
				m_CurrentCoopState = CoopState.SoloAfterMulti;	
				MainManager.I.SetHpRateForCoop (false);
			} else if (m_CurrentCoopState == CoopState.Wait) {
				//同期が取ってあるなら、まだそのまま同期を取ってソロ飛行に切り替える
				m_CurrentCoopState = CoopState.Solo;
				MainManager.I.SetHpRateForCoop (false);
			}
		} else {
			// A guest still in Wait has no game to continue, so it disconnects and goes to the
			// dock; a guest in any other state switches to SoloAfterMulti and goes to results.
			m_OtherPlayerObj.visibleAllSprite (false);
			if (m_CurrentCoopState == CoopState.Wait) {
				if(GameArchive.I.RegionIsJapan()){
					CommonDialog.I.AddText ("リード機が消滅しました",3f);
				} else {
					CommonDialog.I.AddText ("The partner is lost", 3f);
				}
				DisconnectCoop ();
				SceneSelecter.I.ChangeScene (SCENE.Dock, 1f);
			} else {
				m_CurrentCoopState = CoopState.SoloAfterMulti;
				if (!MainFlow.I.IsCurrentState (MainFlow.State.Result)) {
					MainFlow.I.ChangeState (MainFlow.State.Result);
				}
			}
		}
	}
	#endregion

	#region Connect
	//ロビーに入った時
	void OnJoinedLobby(){
		// Setting m_InLobby here ends the retry loop. With LockRoom the search needs isLock false;
		// otherwise any isMulti room matches. The 0 places no limit on max players.
		m_InLobby = true;
		Debug.Log ("OnJoinedLobby()");
		if (GameArchive.I.LockRoom) {
			ExitGames.Client.Photon.Hashtable roomFilter = new ExitGames.Client.Photon.Hashtable(){ { "isLock", false },{"isMulti",true}};
			PhotonNetwork.JoinRandomRoom (roomFilter, 0);
		} else {
			ExitGames.Client.Photon.Hashtable roomFilter = new ExitGames.Client.Photon.Hashtable(){{ "isMulti",true }};
			PhotonNetwork.JoinRandomRoom (roomFilter, 0);
		}
	}

	//ロビーに入ったが、ロビーに接続中のルームがない場合
	void OnPhotonRandomJoinFailed(object[] codeAndMsg){

		//部屋を自分で作る
		RoomOptions ro = new RoomOptions(){ MaxPlayers = 2};
		// The room records the creator's LockRoom setting, and both keys are exposed to the lobby
		// so random joins can filter on them. A locked room can therefore be joined only by
		// players without LockRoom, since locked searchers require isLock false.
		if (GameArchive.I.LockRoom) {
			ro.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable(){ { "isLock", true },{"isMulti",true} };
		} else {
			ro.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable () {{"isLock", false }, { "isMulti", true } };
		}
		ro.CustomRoomPropertiesForLobby = new string[]{ "isLock", "isMulti" };
		// An empty name lets the server generate the room name.
		PhotonNetwork.CreateRoom (string.Empty, ro, TypedLobby.Default);
	}

	//部屋を作る
	void OnCreatedRoom(){
		// The creator becomes host and starts the first stage at once, waiting for a partner while
		// playing.
		MainBinder.I.m_ConnectingTextObj.SetActive (false);
		if (GameArchive.I.RegionIsJapan ()) {
			CommonDialog.I.AddText ("Planet 10 まで僚機を待ちつつ進めます", 3f);
		} else {
			CommonDialog.I.AddText ("You can Wait for the Wingman until Planet 10.", 3f);
		}
		IsHost = true;
		MainFlow.I.ChangeState (MainFlow.State.ChangingStage);
	}
	//ゲストとして接続
	void OnJoinedRoom(){
		Debug.Log ("JoinRoom");
		// Photon also raises OnJoinedRoom for the room's creator after OnCreatedRoom, so the
		// IsHost check limits this block to guests.
		if (!IsHost) {
			m_CurrentCoopState = CoopState.Wait;
			MainBinder.I.m_ConnectingTextObj.SetActive (false);
			SpawnOtherPlayer ();
			if (GameArchive.I.RegionIsJapan ()) {
				CommonDialog.I.AddText ("リーダー機を護衛します。次の惑星で待機します", 3f);
			} else {
				CommonDialog.I.AddText ("You will escort the leader Pilot.\nYou are waiting for leader in next planet", 3f);
			}
		}
	}

	//ホストのルームに誰かが入ってきた時
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer){
		// Closing the room once the partner arrives stops further random joins.
		if (IsHost) {
			m_CurrentCoopState = CoopState.Wait;
			SpawnOtherPlayer ();
			PhotonNetwork.room.IsOpen = false;
			Handheld.Vibrate ();
			SoundMgr.I.PlaySe (SeType.SetWeaponMech, 1f, 1f, 0f);
			if (GameArchive.I.RegionIsJapan ()) {
				UiMainPlayerLog.I.SetLog ("僚機カラ入電！\n待タセタナ. 次 ノ 惑星 デ 待ツ", 4f);
			} else {
				UiMainPlayerLog.I.SetLog ("Your Wing is coming!\n'Let's do it. Wait on the next planet.'", 4f);
			}
		}
	}

	#endregion
	#region Other
	//僚機を出現
	public void SpawnOtherPlayer(){
		// Spawned at the origin and hidden until RcvOtherInfo makes it visible.
		GameObject otherPlayerObj = GameObject.Instantiate (m_OtherPlayerPrefab, Vector2.zero, Quaternion.identity);
		m_OtherPlayerObj = otherPlayerObj.GetComponent<OtherPlayer> ();
		m_OtherPlayerTransf = otherPlayerObj.transform;
		m_OtherPlayerObj.visibleAllSprite (false);

		//画面上の矢印に
		m_RectFollow.m_TargetTransform = m_OtherPlayerTransf;
	}

	//自分の情報をゲストが受け取る時
	public void SendMyInfo(float _bombRate,float _bombtime,OtherWeaponData[] _weaponData){
		// Not gated by m_CurrentCoopState. The bomb values go first, then one RcvSetWeapon call
		// per array entry so the partner can rebuild this ship's weapons.
		m_PhotonView.RPC ("RcvOtherInfo", PhotonTargets.Others, _bombRate,_bombtime);
		//配列数分送る
		for (int i = 0; i < _weaponData.Length; i++) {
			m_PhotonView.RPC ("RcvSetWeapon", PhotonTargets.Others, _weaponData [i].WeaponNo, _weaponData [i].IndexX, _weaponData [i].IndexY, _weaponData [i].LocalAngle);
		}
	}
	[PunRPC]
	public void RcvOtherInfo(float _bombRate,float _bombtime){
		m_OtherBombRate = _bombRate;
		m_OtherBombTime = _bombtime;
		m_OtherPlayerObj.visibleAllSprite (true);
	}


	//ステージを交代のデータを送る
	public void SendChangeStage(){
		// Only the host drives stage changes.
		if (!IsHost) {
			return;
		}
		//Planet>10で部屋を閉じる
		if (MainManager.I.CurrentStageNo > 10) {
			PhotonNetwork.room.IsOpen = false;
		}

		//相手がまだ来ていないか、ソロかそのソロ後なら送らない
		if (m_CurrentCoopState == CoopState.None || m_CurrentCoopState == CoopState.Solo || m_CurrentCoopState == CoopState.SoloAfterMulti) {
			return;
		}

		if (!CheckOtherPlayerIn ()) {
			return;
		}

		m_CurrentCoopStageData.StageNo = MainManager.I.CurrentStageNo;
		m_CurrentCoopStageData.StarSystemNo = (int)GameArchive.I.CurrentStarSystem;
		m_CurrentCoopStageData.EnemyNextIndexArray = m_NextIndexNoEnemy;

		//ルームプロパティに記入
		ExitGames.Client.Photon.Hashtable roomProp = PhotonNetwork.room.CustomProperties;
		roomProp ["sys"] = m_CurrentCoopStageData.StarSystemNo;
		roomProp ["stano"] = m_CurrentCoopStageData.StageNo;
		roomProp ["enenext"] = m_CurrentCoopStageData.EnemyNextIndexArray;
		roomProp ["presc"] = m_CurrentCoopStageData.PreScore;
		roomProp ["stasc"] = m_CurrentCoopStageData.StageScore;
		roomProp ["objno"] = m_CurrentCoopStageData.StageObjNo;
		roomProp ["diff"] = (int)GameArchive.I.CurrentDifficulty;
		PhotonNetwork.room.SetCustomProperties (roomProp,null,false);

		//フラグを立てる
		//ステージを遷移し、同時にクライアントは敵配置を記入してステージを作成する
		m_PhotonView.RPC ("RcvChangeStage", PhotonTargets.Others);
	}
	[PunRPC]
	public void RcvChangeStage(){
		// Only a guest rebuilds a stage from the room properties.
		if (IsHost) {
			return;
		}

		if (!CheckOtherPlayerIn ()) {
			return;
		}
		var roomProp = PhotonNetwork.room.CustomProperties;

		//バグだけど、メンバー1人の時からやる時、回線が悪い時に生じる事があるので回避
		if (roomProp ["sys"] == null) {
			return;
		}
		// Each cast expects the host to have written that key with the matching type.
		m_CurrentCoopStageData.StarSystemNo = ((int)roomProp["sys"]);
		m_CurrentCoopStageData.StageNo = ((int)roomProp ["stano"]);
		m_CurrentCoopStageData.EnemyNextIndexArray = ((int[])roomProp["enenext"]);
		m_CurrentCoopStageData.PreScore = ((int)roomProp["presc"]);
		m_CurrentCoopStageData.StageScore = ((int)roomProp["stasc"]);
		m_CurrentCoopStageData.StageObjNo = ((int)roomProp ["objno"]);
		GameArchive.I.SetDifficulty ((DIFFICULTY)roomProp ["diff"]);

		//ゲストで違うバージョンの時星系がずれて違う星系で始まってしまうので、必ずプレイヤーが切断する処理をする
		if (m_CurrentCoopStageData.StarSystemNo >= System.Enum.GetValues (typeof(STAR_SYSTEM)).Length) {
			if(GameArchive.I.RegionIsJapan()){
				CommonDialog.I.AddText ("アプリのバージョンが違います。離脱します。", 3f);
			} else {
				CommonDialog.I.AddText ("The version of the App is different.\nYou left this room.", 3f);
			}
			DisconnectCoop ();
			SceneSelecter.I.ChangeScene (SCENE.Dock, 1f);
			return;
		}

		//星系をセット
		GameArchive.I.SetStarSystem ((STAR_SYSTEM)m_CurrentCoopStageData.StarSystemNo);
		StageMgr.I.SetSystem ();

		//スコアをセット
		MainManager.I.SetCoopGuestScore (m_CurrentCoopStageData.PreScore,m_CurrentCoopStageData.StageScore,m_CurrentCoopStageData.StageNo);

		//報酬金を変更
		MainManager.I.ChangeDropCashRate ();

		MainFlow.I.ChangeState (MainFlow.State.ChangingStage);

		EnemyMgr.I.SetEnemyNextIndexToEnemyCount(m_CurrentCoopStageData.EnemyNextIndexArray);
	}

	///ステージデータ
	//=====================================================================================
	//ルームの接続を切る
	public void DisconnectCoop(){
		PhotonNetwork.Disconnect ();
	}

	//相手のライフを送る
	public void SendRemain(){
		// Sends this player's PlayerRemain value; the receiver only updates the partner's remain
		// label.
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		// The RPC name string must match the receiver's spelling exactly.
		m_PhotonView.RPC ("RcvReamin", PhotonTargets.Others, MainManager.I.PlayerRemain);
	}
	[PunRPC]
	public void RcvReamin(int _value){
		MainBinder.I.m_DuelistRemainText.text = _value.ToString();
	}

	//爆弾を送る
	public void SendUseBomb(){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		//動かす
		m_PhotonView.RPC ("RcvUseBomb", PhotonTargets.Others);
		m_DummyBombTrnasf.DOKill ();
		m_DummyBombTrnasf.position = MainBinder.I.m_PlayerTransf.position;
		m_DummyBombTrnasf.gameObject.SetActive (true);
		// Plays a dummy bomb locally that grows to the bomb range, stays for TimeBombTIme, then
		// shrinks and hides. DOKill first stops the tweens and the delayed call (its id is the
		// dummy bomb) still running from an earlier bomb.
		m_DummyBombTrnasf.DOScale (MainManager.I.BombRangeRate, 0.3f).OnComplete (() => {
			// SetUpdate(false) makes the hold follow game time, so it pauses when time scale is 0.
			DOVirtual.DelayedCall (MainManager.I.TimeBombTIme, () => {
				m_DummyBombTrnasf.DOScale (0, 0.3f).OnComplete (() => {
					m_DummyBombTrnasf.gameObject.SetActive (false);
				});
			}).SetUpdate (false).SetId (m_DummyBombTrnasf);
		});
	}
	[PunRPC]
	public void RcvUseBomb(){
		MainManager.I.WingmanUsedBomb ();
	}

	//ホストがボムを使うと、送る座標をギリギリ外側した可能性があるため、絶対位置を送る他なさそう
	public void SendHostUseBomb(){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvHostUseBomb", PhotonTargets.Others);
	}
	[PunRPC]
	public void RcvHostUseBomb(){
		// Same grow, hold and shrink sequence as SendUseBomb, but sized and timed by the partner's
		// values from RcvOtherInfo.
		m_DummyBombTrnasf.DOKill ();
		m_DummyBombTrnasf.position = OtherPlayerTransf.position;
		m_DummyBombTrnasf.gameObject.SetActive (true);
		m_DummyBombTrnasf.DOScale (m_OtherBombRate, 0.3f).OnComplete (() => {
			DOVirtual.DelayedCall (m_OtherBombTime, () => {
				m_DummyBombTrnasf.DOScale (0, 0.3f).OnComplete (() => {
					m_DummyBombTrnasf.gameObject.SetActive (false);
				});
			}).SetUpdate (false).SetId (m_DummyBombTrnasf);
		});
	}

	//ドローンを相手からだと動かす
	public void SendUseDrone(int _droneNo){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		//動かす
		m_PhotonView.RPC ("RcvUseDrone", PhotonTargets.Others,_droneNo);
		// Stop before Play restarts the effect even if it is still playing.
		m_SnedDroneEffect.Stop ();
		m_SnedDroneEffect.Play ();
	}
	[PunRPC]
	public void RcvUseDrone(int _droneNo){
		MainManager.I.WingmanUsedDrone (_droneNo);
	}
	//相手からボムの数をもらう
	public void SendBombNum(int _value,bool _use = false){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvBombNum", PhotonTargets.Others,_value,_use);
	}
	[PunRPC]
	public void RcvBombNum(int _value,bool _use){
		m_OtherBombNum = _value;
		MainBinder.I.m_DuelistBombext.text = m_OtherBombNum.ToString();
	}

	//相手からドローンの数をもらう
	public void SendDroneNum(){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvDroneNum", PhotonTargets.Others,MainManager.I.HaveDroneNum);
	}
	[PunRPC]
	public void RcvDroneNum(int _value){
		MainBinder.I.m_DuelistDroneText.text = _value.ToString();
	}

	//相手からプレイヤー名をもらう
	public void SendPlayerName(){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvPlayerName", PhotonTargets.Others,GameArchive.I.PlayerName);
	}
	[PunRPC]
	public void RcvPlayerName(string _name){
		MainBinder.I.m_DuelistNameText.text = _name;
		m_OtherPlayerNameTitleText.text = "with " + _name;
		m_BattleTitleAnim.Play ("BattleTitleShow");
	}

	//相手から武器を生成
	public void SendSetWeapon(int _weaponNo,int _indexX,int _indexY,int _rota){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvSetWeapon", PhotonTargets.Others,_weaponNo,_indexX,_indexY,_rota);
	}
	[PunRPC]
	public void RcvSetWeapon(int _weaponNo,int _indexX,int _indexY,int _rota){
		m_OtherPlayerObj.SetWeapon (_weaponNo,_indexX, _indexY,_rota);
	}

	//相手から武器を削除
	public void SendBreakWeapon(int _indexX,int _indexY){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvBreakWeapon", PhotonTargets.Others,_indexX,_indexY);
	}
	[PunRPC]
	public void RcvBreakWeapon(int _indexX,int _indexY){
		m_OtherPlayerObj.BreakWeapon (_indexX, _indexY);
	}

	//相手から敵をキル
	public void SendEnemyDeath(int _no,int _id){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvEnemyDeath", PhotonTargets.Others, _no,_id);
	}
	[PunRPC]
	public void RcvEnemyDeath(int _enemyNo,int _id){
		EnemyMgr.I.RcvEnemyDeathFromOther (_enemyNo, _id);
	}

	//相手がボスに攻撃
	public void SendBossDamage(int _enemyNo,int _index){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvBossDamage", PhotonTargets.Others, _enemyNo,_index);
	}
	[PunRPC]
	public void RcvBossDamage(int _enemyNo,int _index){
		EnemyMgr.I.RcvBossDamage (_enemyNo, _index);
	}

	//生成した編隊を送る
	public void SendStageEnmeyGroupNo(int _no,int _count){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvBossStageEnmeyGroupNo", PhotonTargets.Others, _no, _count);
	}
	[PunRPC]
	public void RcvBossStageEnmeyGroupNo(int _no,int _count){
		StageMgr.I.RcvSpawnEnemyGroupFromCoopHost (_no,_count);
	}

	//チャットを送る
	public void SendChat(int _no){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}

		if (m_NoChat) {
			return;
		}
		m_NoChat = true;
		SoundMgr.I.PlaySe (SeType.SetWeaponMech, 1f, 1f, 0f);
		m_PhotonView.RPC ("RcvChat", PhotonTargets.Others, _no);
		m_ChatButtonCanvas.alpha = 0.3f;
		m_ChatButtonCanvas.interactable = false;
		DOVirtual.DelayedCall (1f, () => { 
			m_ChatButtonCanvas.alpha = 1f;
			m_ChatButtonCanvas.interactable = true;
			m_NoChat = false;
		});
	}
	[PunRPC]
	public void RcvChat(int _chatNo){
		SoundMgr.I.PlaySe (SeType.SetWeaponMech, 1f, 1f, 0f);
		m_ChatIconClass.RcvChatIcon (_chatNo);
	}

	//壁を壊す
	public void SendDestroyWall(Vector2 _pos){
		// Unlike most senders, this one has no state check and sends in any state.
		m_PhotonView.RPC ("RcvDestroyWall", PhotonTargets.Others, _pos);
	}
	[PunRPC]
	public void RcvDestroyWall(Vector2 _pos){
		m_WallDestroyer.position = _pos;
		m_WallDestroyer.gameObject.SetActive (true);
	}

	/// <summary>
	/// Sends position and angle on every call. The receiver skips the update when no proxy exists
	/// yet.
	/// </summary>
	public void SendPlayerPosAndRota(Vector2 _pos,float _angle){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvPlayerPosAndRota", PhotonTargets.Others, _pos,_angle);
	}
	[PunRPC]
	public void RcvPlayerPosAndRota(Vector2 _pos, float _angle){
		if (m_OtherPlayerObj) {
			m_OtherPlayerObj.UpdateMultiPosisionAndRotation (_pos, _angle);
		}
	}

	//武器発射
	public void SendUseActiveCardModule(int _type,int _value){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvUseActiveCardModule", PhotonTargets.Others, _type,_value);
	}
	[PunRPC]
	public void RcvUseActiveCardModule(int _type, int _value){
		BuffMgr.I.OtherPlayerUseCardModule(_type, _value);
	}

	//死んだことを知らせる
	public void PlayerMissed(){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvOtherPlayerMissed", PhotonTargets.Others);
	}
	[PunRPC]
	public void RcvOtherPlayerMissed(){
		EffectMgr.I.PlayEffect (MAIN_EFFECT.EnemyDeathBoss, m_OtherPlayerObj.transform.position);
		SoundMgr.I.PlaySe (SeType.PlayerMiss, 1f, 1f, 0f);
		m_OtherPlayerObj.visibleAllSprite (false);
		// A guest freezes the game while the host is down; RcvOtherPlayerComeBack sets the time
		// scale back to 1.
		if (!IsHost) {
			SelnobexTime.SetTimeScale (0);
		}
	}
	//復活したことを知らせる
	public void PlayerComeBack(){
		if (m_CurrentCoopState != CoopState.Multi) {
			return;
		}
		m_PhotonView.RPC ("RcvOtherPlayerComeBack", PhotonTargets.Others);
	}
	[PunRPC]
	public void RcvOtherPlayerComeBack(){
		m_OtherPlayerObj.visibleAllSprite (true);
		if (!IsHost) {
			SelnobexTime.SetTimeScale (1);
		}
	}

	//大破したことを知らせる
	public void PlayerDead(){
		// Only the host reports its death, in Multi or Wait, and sends its score and planet so the
		// guest can finish with the same results.
		if (m_CurrentCoopState != CoopState.Multi && m_CurrentCoopState != CoopState.Wait) {
			return;
		}

		if (!IsHost) {
			return;
		}
		m_PhotonView.RPC ("RcvHostDeath", PhotonTargets.Others,MainManager.I.Score,MainManager.I.CurrentStageNo);
	}
	[PunRPC]
	public void RcvHostDeath(int _score,int _planetNo){
		// The guest takes the host's total score with a stage score of 0.
		MainManager.I.SetCoopGuestScore (_score, 0, _planetNo);
		EffectMgr.I.PlayEffect (MAIN_EFFECT.EnemyDeathBoss, m_OtherPlayerObj.transform.position);
		SoundMgr.I.PlaySe (SeType.PlayerDeath, 1f, 1f, 0f);
		m_OtherPlayerObj.visibleAllSprite (false);

		//ゲストで待機していた場合、ドックに戻して、部屋を解除する
		if (m_CurrentCoopState == CoopState.Wait) {
			if(GameArchive.I.RegionIsJapan()){
				CommonDialog.I.AddText ("リード機が消滅しました",3f);
			} else {
				CommonDialog.I.AddText ("The partner is lost", 3f);
			}
			DisconnectCoop ();
			SceneSelecter.I.ChangeScene (SCENE.Dock, 1f);
		} else {
			MainFlow.I.ChangeState (MainFlow.State.Result);
		}
	}

	#endregion


	/// <summary>
	/// Null until SpawnOtherPlayer runs.
	/// </summary>
	public Transform OtherPlayerTransf {
		get{ return m_OtherPlayerTransf; }
	}
	public OtherPlayer OtherPlayer{ get{ return m_OtherPlayerObj; } }
}
