/*
 * Runs an online two-player duel over Photon. It connects, keeps retrying until the lobby is
 * reached, joins a random room or creates one, and starts the battle once both players are
 * present. The room creator picks a star system and a per-stage system array and stores both as
 * room properties; the joiner reads them back, so both sides use the same values. During play,
 * each Send method raises an RPC to the other client, and the matching Rcv method applies it to
 * the locally spawned opponent object, the UI or the shared managers. MainManager.I.m_BattleResult
 * decides how disconnects and deaths are handled: NotYetConnect is treated as not yet started,
 * NotYetResult as in battle, and any other value as settled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MultiBattleMgr : Photon.MonoBehaviour
{
    /*  プロパティ  */
    public static MultiBattleMgr I { get; private set; }

    [SerializeField]
    private PhotonView m_PhotonView;

    /// <summary>
    /// Component of the locally spawned opponent, null until SpawnOtherPlayer runs. The receivers
    /// for misses, death, ship type and weapons use it directly, so those RPCs must arrive after
    /// spawning.
    /// </summary>
    private OtherPlayer m_OtherPlayerObj;

    private Transform m_OtherPlayerTransf;

    [SerializeField]
    private GameObject m_OtherPlayerPrefab;

    /// <summary>
    /// Moved over the player and emitted once per sent enemy in PushedEnemyButton; it is destroyed
    /// in Start when no battle is running.
    /// </summary>
    [SerializeField]
    private ParticleSystem m_SendEffect;

    [SerializeField]
    private Text m_OtherPlayerNameTitleText;

    [SerializeField]
    private Animator m_BattleTitleAnim;


    /*  対戦者のバトルボムのペネトレーター系率（ボムRate、ボム時間の上昇系バフ）  */
    // 常に実数値で入ってる
    public float m_OtherBombRate = 1f;
    // 常に実数値で入ってる
    public float m_OtherBombTime = 1f;

    /*  自分の対戦前レーティング  */
    public int m_MyTruePreRating = 0;

    /*  対戦者のレーティング  */
    public int m_OtherRating = 0;

    /*  加算する勝者と敗者のレーティング値  */
    public int m_AddWinerRate = 0;

    /*  加算する勝者と敗者のレーティング値  */
    public int m_AddLoserRate = 0;

    /*  対戦者のバトルボム残り数  */
    public int m_OtherBombNum;

    /*  ロビーに入ってるか  */
    bool m_InLobby = false;

    /*  ロビーチェックのコルーチン  */
    Coroutine m_CheckLobby = null;

    /*  対戦ステージごとの所持星システム配列  */
    [SerializeField]
    public int[] m_BattleStageSystemArray;

    // 敵ボタンを再度有効にする遅延Tween
    private Tween m_DellayCanEnemy;

    // ステージ数
    int m_StageNum = 26;

    /*------------------------------------------------*/

    /*  初期化処理  */
    void Awake()
    {
        //　自分がインスタンスでは無かったら
        if (I != null)
        {
            // 自分を削除
            Destroy(gameObject);

            // Returning here keeps a second copy from replacing I, so the first instance stays the
            // singleton.
            return;
        }

        I = this;
    }

    /*  初期化2処理  */
    private void Start()
    {
        // 対戦中じゃないなら 
        if (!GameArchive.I.IsBattle)
        {
            // 自身と星送信エフェクトを削除
            Destroy(m_SendEffect.gameObject);

            // Outside a battle, both the effect and this manager are removed before any rating
            // snapshot or connection attempt is made.
            Destroy(gameObject);

            return;
        }

        /*------------------------------------------------*/

        // 現在のレーティングを取得
        m_MyTruePreRating = LocalDataMgr.I.m_RankingData.m_DuelRating;

        // 「通信中」テキストをオブジェクトをセット
        MainBinder.I.m_ConnectingTextObj.SetActive(true);

        // ロビー確認を開始するコールーチン
        m_CheckLobby = StartCoroutine(CheckAndRetryJoinLobby());

        /*------------------------------------------------*/

        /*  オンライン接続開始  */
        // Photonへの接続設定を使って接続開始
        PhotonNetwork.ConnectUsingSettings(GameArchive.I.m_OnlineVersion);
    }

    /*  ロビー入ってるかチェック  */
    IEnumerator CheckAndRetryJoinLobby()
    {
        // Waits four real-time seconds per pass, so a time scale of 0 does not stall it. It
        // reissues the connect request until OnJoinedLobby sets m_InLobby; nothing here clears
        // that flag, so the loop ends after the first lobby join.
        while (!m_InLobby)
        {
            yield return new WaitForSecondsRealtime(4f);

            // まだロビー入ってなかったら
            if (!m_InLobby)
            {
                Debug.Log("ロビーに接続出来ません。リトライします");

                // オンライン接続開始
                PhotonNetwork.ConnectUsingSettings(GameArchive.I.m_OnlineVersion);
            }
            else
            {
                // Stopping the coroutine ends it at once; the while condition would also end it on
                // the next check.
                StopCoroutine(m_CheckLobby);
            }
        }
    }

    // Appがフォーカスを失うと呼ばれる
    void OnApplicationPause(bool pauseStatus)
    {
        // Going to the background stops game time and disconnects. OnDisconnectedFromPhoton then
        // uses the battle result to decide whether this counts as leaving the battle or as
        // cancelling the duel.
        if (pauseStatus)
        {
            // 時間を止める
            SelnobexTime.SetTimeScale(0);

            DisconectBattle();
        }
    }

    // 他のプレイヤーが切断した時呼ばれる
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        // リザルト画面状態なら
        if (MainFlow.I.IsCurrentState(MainFlow.State.Result))
        {
            // Once the result screen is showing, the opponent leaving changes nothing.
            return;
        }
        // 対戦中なら
        else if (MainManager.I.m_BattleResult == BATTLE_RESULT.NotYetResult)
        {
            // A disconnect during the battle is handled exactly like the opponent dying, so this
            // player gets the win.
            RcvOtherPlayerDeath();
        }
        // 対戦終了なら
        else if (MainManager.I.m_BattleResult == BATTLE_RESULT.NotYetConnect)
        {
            // 他のプレイヤーが切断しましたテキスト表示
            if (GameArchive.I.RegionIsJapan())
            {
                // NotYetConnect means the battle never started, so the duel is only cancelled and
                // not scored. Any other result value falls through with no action.
                CommonDialog.I.AddText("対戦者がデュエルをキャンセルしました。", 3);
            }
            else
            {
                CommonDialog.I.AddText("Opponent have canceled Duel.", 3);
            }

            // ドック画面に移動
            SceneSelecter.I.ChangeScene(SCENE.Dock);
        }
    }

    // ロビーに入ったら呼ばれる
    void OnJoinedLobby()
    {
        // 部屋に入っている
        m_InLobby = true;

        // With LockRoom on, only rooms whose lobby-visible isLock property is false are matched,
        // and 0 means no filter on player count. Rooms created while LockRoom is on carry isLock
        // true, so this filtered join never picks them. The property is visible to the lobby
        // because OnPhotonRandomJoinFailed lists it in CustomRoomPropertiesForLobby.
        Debug.Log("OnJoinedLobby()");

        /* ランダムで入れる部屋に参加  */
        // 部屋のロック機能を使用する時
        if (GameArchive.I.LockRoom)
        {
            // ルームプロパティ作成
            ExitGames.Client.Photon.Hashtable customProperty = new ExitGames.Client.Photon.Hashtable() { { "isLock", false } };

            // 内部ロックされていない部屋に入る
            PhotonNetwork.JoinRandomRoom(customProperty, 0);
        }
        else
        {
            // ランダムな部屋に参加する（existing roomの入室条件満たされない時OnPhotonRandomJoinFailedが呼ばれます）
            PhotonNetwork.JoinRandomRoom();
        }
    }

    // ランダム部屋に入るのに失敗したら呼ばれる
    void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        /* 部屋を作成  */
        // 部屋の設定を作成
        RoomOptions roomOptions = new RoomOptions();
        // 入れる最大人数
        roomOptions.MaxPlayers = 2;

        // 部屋のロック機能を使用する時
        if (GameArchive.I.LockRoom)
        {
            /*  CustomRoomPropertiesに、現在使っている外部ロック状況を設定  */
            roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable()
            { { "isLock", true} };
        }
        // 部屋のロック機能を使用しない
        else
        {
            /*  CustomRoomPropertiesに、現在使っている外部ロック状況を設定  */
            roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable()
            { { "isLock", false} };
        }

        // lobby内でcustomRoomPropertiesを参照をする
        roomOptions.CustomRoomPropertiesForLobby = new string[1] { "isLock" };

        // 部屋を作成する(部屋名、部屋設定、ロビー設定(デフォルトでOK))
        PhotonNetwork.CreateRoom(string.Empty, roomOptions, TypedLobby.Default);
    }

    // 部屋を作成したら呼ばれる
    void OnCreatedRoom()
    {
        // 「通信中」テキストを非表示にする
        MainBinder.I.m_ConnectingTextObj.SetActive(false);

        /*  マスターの場合そのルームに入っている人のプロパティに「スター」データ付加  */
        {
            // ランダムに値を取得
            int randomStarSystem = Random.Range(1, 3);

            // インスタンスを取得
            ExitGames.Client.Photon.Hashtable customPro = PhotonNetwork.room.CustomProperties;

            // プロパティに星システムを追加
            customPro.Add("StarSystem", randomStarSystem);

            // 対戦ステージごとの所持星システム配列を設定
            int[] systemArray = new int[m_StageNum];

            // 星システムの種類数
            int starSystemCount = System.Enum.GetValues(typeof(STAR_SYSTEM)).Length;

            // Random.Range with int bounds excludes the upper bound, so each of the 26 entries
            // falls between 1 and the STAR_SYSTEM count minus one; with five enum members, values
            // run from 1 to 4. The StarSystem value above uses the fixed bounds 1 and 3, so it is
            // only ever 1 or 2.
            for (int i = 0; i < systemArray.Length; ++i)
            {
                // ランダムに値を取得
                systemArray[i] = Random.Range(1, starSystemCount);
            }

            // The creator keeps this array locally as well as publishing it, because only the
            // joiner reads the room property back, in OnJoinedRoom.
            m_BattleStageSystemArray = systemArray;

            // プロパティに対戦ステージごとの所持星システム配列を追加
            customPro.Add("SystemArray", systemArray);

            // 上書き設定
            PhotonNetwork.room.SetCustomProperties(customPro, null, false);

            // ゲームアーカイブに反映
            GameArchive.I.SetStarSystem((STAR_SYSTEM)randomStarSystem);

            // This only tells the creator it is waiting; the battle itself starts in
            // OnPhotonPlayerConnected when the second player arrives.
            if (GameArchive.I.RegionIsJapan())
            {
                CommonDialog.I.AddText("対戦者を待ちます", 3);
            }
            else
            {
                CommonDialog.I.AddText("Wainting for the opponent.", 3);
            }
        }
    }

    // 部屋に入ったら呼ばれる
    void OnJoinedRoom()
    {
        // The creator also receives this callback right after creating its room, so only the
        // non-master side spawns the opponent and starts the battle here.
        Debug.Log("JoinRoom");

        // マスターじゃなかったら
        if (!PhotonNetwork.isMasterClient)
        {
            // 「通信中」テキストは非表示にする
            MainBinder.I.m_ConnectingTextObj.SetActive(false);

            // 対戦者オブジェクトを生成
            SpawnOtherPlayer();

            // デフォルトスター設定
            int otherStar = 1;

            // プロパティ情報を取得
            ExitGames.Client.Photon.Hashtable roomProperties = PhotonNetwork.room.CustomProperties;

            // マスター側から貰ったスター値をルームプロパティから取得
            object star = roomProperties["StarSystem"];

            /*  通信エラーでnullの場合の対処  */
            if (star != null)
            {
                // A missing value keeps the default of 1. The clamp that follows limits any
                // received value to the range 1 to the enum count minus one; with five members, a
                // received 7 becomes 4.
                otherStar = (int)star;
            }

            // 値をクランプ
            otherStar = Mathf.Clamp(otherStar, 1, System.Enum.GetValues(typeof(STAR_SYSTEM)).Length - 1);

            /*------------------------------------------------*/

            // 対戦ステージごとの所持星システム配列を用意
            m_BattleStageSystemArray = new int[m_StageNum];

            // マスター側から貰った対戦ステージごとの所持星システム配列を取得
            object systemArray = roomProperties["SystemArray"];

            /*  通信エラーでnullの場合の対処  */
            if (systemArray != null)
            {
                // Without the property, the array stays at 26 zeros. When the property is present,
                // the received array replaces it as is, whatever its length.
                m_BattleStageSystemArray = (int[])systemArray;
            }

            /*  対戦者のスター値をアーカイブに設定  */
            GameArchive.I.SetStarSystem((STAR_SYSTEM)otherStar);

            /*  開始 */
            BattleStart();
        }
    }

    // 部屋リストが更新されたら呼ばれる
    void OnReceivedRoomListUpdate()
    {
    }

    // 他のプレイヤーが入室したら呼ばれる
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        /*  マスター側の未接続時のバイブ  */
        // マスタークライアントかつバイブ設定がオンならバイブ起動
        if (PhotonNetwork.isMasterClient)
        {
            // Only the master, which was left waiting in its own room, vibrates when the opponent
            // joins, and only if vibration is enabled.
            if (GameArchive.I.IsVibrate)
            {
                Handheld.Vibrate();
            }
        }

        /*------------------------------------------------*/

        // マスターだったら
        if (PhotonNetwork.isMasterClient)
        {
            // 対戦者オブジェクトを生成
            SpawnOtherPlayer();

            /*------------------------------------------------*/

            /*  開始  */
            BattleStart();

            /*------------------------------------------------*/

            // 部屋を閉じる
            PhotonNetwork.room.IsOpen = false;
        }
    }

    // バトル開始
    void BattleStart()
    {
        // バトルリザルトを未決着にする
        MainManager.I.m_BattleResult = BATTLE_RESULT.NotYetResult;

        // ステージ切り替わり状態に状態遷移
        MainFlow.I.ChangeState(MainFlow.State.ChangingStage);

        /*  所持しているお助けアイテムを設定  */
        GameArchive.I.SetRandomSupport(0);

        /*  レンタル船の残り戦闘回数を減らす  */
        LocalDataMgr.I.m_GameData.m_RentalShipRemain--;

        // もらった戦闘回数が0以下だったら
        if (LocalDataMgr.I.m_GameData.m_RentalShipRemain <= 0)
        {
            // セットアップ艇を使用する
            GameArchive.I.SetShipType(SHIP_TYPE.None);
        }

        /*  Ratingを送る(同時にバトルボムの効果も送る)  */
        m_PhotonView.RPC("RcvOtherRating",
            PhotonTargets.Others,
            LocalDataMgr.I.m_RankingData.m_DuelRating,
            (MainManager.I.BombRangeRate),
            (MainManager.I.TimeBombTIme));
    }

    // 対戦者のRating受信
    [PunRPC]
    public void RcvOtherRating(int _otherRating, float _bombRate, float _bombTime)
    {
        // 対戦者のレーティングを取得
        m_OtherRating = _otherRating;

        // 効果量は、自分のボムの1.5分の1
        m_OtherBombRate = (_bombRate / 1.5f);
        // The opponent's range rate is divided by 1.5, so 3.0 arrives as 2.0, while the time value
        // is kept unchanged. The rating below is written as a loss right away: the loser delta is
        // added to the pre-battle rating and saved. SetWinnerRating later recomputes from that
        // same pre-battle value, so a win replaces this figure instead of adding to it.
        m_OtherBombTime = (_bombTime);

        /*  レーティング値を更新  */
        int checkAddRate = CommonDefine.GetLoserAddRate(m_MyTruePreRating, _otherRating);

        // これをプレイヤーの「レーティング値」に格納
        int checkAfterRate = m_MyTruePreRating + checkAddRate;

        // レーティング値をセット
        LocalDataMgr.I.m_RankingData.m_DuelRating = checkAfterRate;

        // The saved rating never drops below 1; a result of 0 or less is raised to 1 before
        // saving.
        if (LocalDataMgr.I.m_RankingData.m_DuelRating <= 0)
        {
            LocalDataMgr.I.m_RankingData.m_DuelRating = 1;
        }

        // ランキングデータを保存
        LocalDataMgr.I.Save(LOCAL_DATA.RankingData);
    }

    // 経過時間ごとに対戦者が生きてるか確認
    public void CheckOtherPlayerIn()
    {
        // この時点で死んでいるかフラグ
        bool m_isDeathPlayer = false;

        // もしオフライン状態
        if (PhotonNetwork.offlineMode)
        {
            // Offline mode means no opponent can be present, so it counts the same as an empty
            // room.
            m_isDeathPlayer = true;
        }
        // 対戦者がいない場合は勝ち
        else if (PhotonNetwork.room.PlayerCount < 2)
        {
            // Fewer than two players in the room means the opponent is gone. RcvOtherPlayerDeath
            // ignores calls once a result is set, so repeated checks leave a settled result
            // unchanged.
            m_isDeathPlayer = true;
        }

        /*------------------------------------------------*/

        // もし死んだのなら
        if (m_isDeathPlayer)
        {
            // 他のプレイヤーの死亡受信時の関数をここでも呼び出す
            RcvOtherPlayerDeath();
        }
    }

    // プレイヤーの勝ち時にレーティング計算する
    public void SetWinnerRating()
    {
        /*  レーティング値を更新  */
        int checkAddRate = CommonDefine.GetWinnerAddRate(m_MyTruePreRating, m_OtherRating);

        // これをプレイヤーの「レーティング値」に格納
        int checkAfterRate = m_MyTruePreRating + checkAddRate;

        // レーティング値をセット
        LocalDataMgr.I.m_RankingData.m_DuelRating = checkAfterRate;
    }

    // 対戦者オブジェクトを生成
    public void SpawnOtherPlayer()
    {
        // Instantiated locally at the origin, not over the network; its position, ship and weapons
        // come only from the RPCs in this class.
        GameObject otherObj = Instantiate(m_OtherPlayerPrefab, Vector2.zero, Quaternion.identity);

        m_OtherPlayerObj = otherObj.GetComponent<OtherPlayer>();
        m_OtherPlayerTransf = otherObj.transform;
    }

    // 座標と角度を送信
    public void SendPlayerPosAndRota(Vector2 _pos, float _angle)
    {
        // Sent to Others only, so the sender never moves its own copy. RcvPlayerPosAndRota ignores
        // updates that arrive before the opponent object exists.
        m_PhotonView.RPC
            (
            "RcvPlayerPosAndRota", // 受け取り側の関数
            PhotonTargets.Others,
            _pos,
            _angle
            );
    }

    // 座標と角度受信
    [PunRPC]
    public void RcvPlayerPosAndRota(Vector2 _pos, float _angle)
    {
        // もし対戦者のオブジェクトが存在していたら
        if (m_OtherPlayerObj)
        {
            // オンラインでの対戦者位置や角度更新
            m_OtherPlayerObj.UpdateMultiPosisionAndRotation(_pos, _angle);
        }
    }

    // 敵ボタンを押したら
    public void PushedEnemyButton(EnemyNo _enemyNo, int _num)
    {
        // SE再生
        SoundMgr.I.PlaySe(SeType.SendEnemy, 1);

        // パーティクルを再生する位置をプレイヤー上に置く
        m_SendEffect.transform.position = MainBinder.I.m_PlayerTransf.position;

        // パーティクル再生
        m_SendEffect.Emit(_num);

        /*  送る敵のタイプと数を送る  */
        int setEnemyNo = ((int)_enemyNo);

        // もしOnlne 1.4なら
        if (GameArchive.I.m_OnlineVersion == "1.4")
        {
            // 敵タイプ, 敵の数を送る
            m_PhotonView.RPC("RcvOtherPlayerPushEnemyButton", PhotonTargets.Others, (EnemyNo)setEnemyNo, _num);
        }
        // Onlne 1.5以上なら
        else
        {
            // 敵タイプ, 敵の数を送る
            m_PhotonView.RPC("RcvOtherPlayerPushEnemyButton", PhotonTargets.Others, setEnemyNo, _num, false);
        }

        // 敵を送ったら「ボタン」入力を無効にする
        CantEnemyButton(3f);
    }

    // 敵を送ったら「ボタン」入力を一定時間無効にする
    public void CantEnemyButton(float _time)
    {
        // 透明度を下げる
        MainBinder.I.m_EnemyButtonGroupCanvas.alpha = 0.3f;

        // 使用可能フラグ切る
        MainManager.I.m_CanUseEnemyButton = false;

        // もし以前設定していたら
        if (m_DellayCanEnemy != null)
        {
            // リセットする
            m_DellayCanEnemy.Kill(false);
        }

        // 指定時間たったら
        m_DellayCanEnemy = DOVirtual.DelayedCall(_time, () =>
        {
            // 透明度を戻す
            MainBinder.I.m_EnemyButtonGroupCanvas.alpha = 1f;

            // 使用可能フラグ付ける
            MainManager.I.m_CanUseEnemyButton = true;
        },
        true).SetUpdate(false);
    }

    // [受信]他プレイヤーが敵ボタンを押したら（カウンター能力を使用してるか判断して挙動変更）
    [PunRPC]
    public void RcvOtherPlayerPushEnemyButton(int _enemyNo, int _num, bool _IsCounter = true)
    {
        // 受信した敵タイプと数が不正なら無視
        if (!IsValidEnemyRequest(_enemyNo, _num))
        {
            // Negative counts and numbers outside EnemyNo are dropped before any sound is played
            // or any enemy is spawned.
            return;
        }

        // SE再生
        SoundMgr.I.PlaySe(SeType.RcvEnemy, 1);

        // _IsCounter marks enemies that are themselves a bounce-back, and those are never
        // countered again, so the two clients cannot keep returning the same enemies. Senders pass
        // it explicitly: false for an original send and true for a returned share.
        int resultEnemyNum = _num;

        // 他プレイヤーバフ（相手にスポーンする敵数にカウンター使用）この時点で対戦者かどうか判断して挙動変更
        if (BuffMgr.I.m_BuffCounterEnemy && !_IsCounter)
        {
            // 敵を逆送信
            m_PhotonView.RPC("RcvOtherPlayerPushEnemyButton", PhotonTargets.Others, _enemyNo, _num, true);

            // 敵を（相手に）スポーンしない
            return;
        }

        /*　逆に、他プレイヤーに、物量が少ない敵ボタンを押されたら発動判定  */
        if (MainManager.I.CounterEnemyRate > 0 && !_IsCounter)
        {
            // Only part of the wave is returned. With 10 enemies and a rate of 0.25, 10 × 0.25 =
            // 2.5 truncates to 2, so 8 spawn here and 2 go back flagged as a counter. The
            // full-counter buff checked above instead returns every enemy and spawns none.
            int setCounter = (int)(resultEnemyNum * MainManager.I.CounterEnemyRate);

            // ちゃんと敵が敵を送る計算
            resultEnemyNum -= setCounter;

            // カウンターした敵を逆送信
            m_PhotonView.RPC("RcvOtherPlayerPushEnemyButton", PhotonTargets.Others, _enemyNo, setCounter, true);
        }

        // 敵の数だけ生成
        StageMgr.I.SpawnEnemyButtonEnemy(_enemyNo, resultEnemyNum);
    }

    // 受信した敵タイプが定義済みで、数が0以上か判定
    private bool IsValidEnemyRequest(int _enemyNo, int _num)
    {
        // Zero passes, so a counter that truncated to 0 is still accepted and spawns nothing.
        // IsDefined checks the integer against the declared values of EnemyNo.
        return _num >= 0 && System.Enum.IsDefined(typeof(EnemyNo), _enemyNo);
    }

    // 他プレイヤーにアクティブカードを使用した報告を送信
    public void SendUseActiveCardModule(int _type, int _value)
    {
        m_PhotonView.RPC("RcvUseActiveCardModule", PhotonTargets.Others, _type, _value);
    }

    // 他プレイヤーのアクティブカードを使用した報告を受信
    [PunRPC]
    public void RcvUseActiveCardModule(int _type, int _value)
    {
        // 他プレイヤーアクティブ効果開始
        BuffMgr.I.OtherPlayerUseCardModule(_type, _value);
    }

    // 他プレイヤーが敵ボタンを押したら
    [PunRPC]
    public void RcvOtherPlayerPushEnemyButton(int _enemyNo, int _num)
    {
        // 受信した敵タイプと数が不正なら無視
        if (!IsValidEnemyRequest(_enemyNo, _num))
        {
            return;
        }

        // SE再生
        SoundMgr.I.PlaySe(SeType.RcvEnemy, 1);

        // This overload has no counter flag, so any wave it receives can be partly countered. The
        // returned share uses the three-argument form with true, so the other side spawns it
        // without countering again.
        int resultEnemyNum = _num;

        // カウンター再生
        /*　逆に、他プレイヤーに、物量が少ない敵ボタンを押されたら発動判定  */
        if (MainManager.I.CounterEnemyRate > 0)
        {
            // This uses the same split as the three-argument overload: for 7 enemies at a rate of
            // 0.5, 3 are returned and 4 spawn here.
            int setCounter = (int)(resultEnemyNum * MainManager.I.CounterEnemyRate);

            // ちゃんと敵が敵を送る計算
            resultEnemyNum -= setCounter;

            // カウンターした敵を逆送信
            m_PhotonView.RPC("RcvOtherPlayerPushEnemyButton", PhotonTargets.Others, _enemyNo, setCounter, true);
        }

        // 敵の数だけ生成
        StageMgr.I.SpawnEnemyButtonEnemy(_enemyNo, resultEnemyNum);
    }

    // プレイヤーがミスした(Field.csより呼ばれてきます)
    public void PlayerMissed()
    {
        // The receiver hides this player's copy and sets the time scale to 0 until PlayerComeBack
        // is sent.
        m_PhotonView.RPC("RcvOtherPlayerMissed", PhotonTargets.Others);
    }

    // 他プレイヤーがミスした
    [PunRPC]
    public void RcvOtherPlayerMissed()
    {
        // エフェクト再生
        EffectMgr.I.PlayEffect(MAIN_EFFECT.EnemyDeathBoss, m_OtherPlayerObj.transform.position);

        // SE再生
        SoundMgr.I.PlaySe(SeType.PlayerMiss, 1);

        // 他プレイヤー消去
        m_OtherPlayerObj.gameObject.SetActive(false);

        // 時間を止める
        SelnobexTime.SetTimeScale(0);
    }

    // プレイヤーが生き返ったら（Field.csより呼ばれてきます）
    public void PlayerComeBack()
    {
        // Reverses RcvOtherPlayerMissed on the other client by showing the copy again and
        // restoring a time scale of 1.
        m_PhotonView.RPC("RcvOtherPlayerComeBack", PhotonTargets.Others);
    }

    // 他プレイヤーが生き返ったら
    [PunRPC]
    public void RcvOtherPlayerComeBack()
    {
        // 他プレイヤーを表示
        m_OtherPlayerObj.gameObject.SetActive(true);

        // 時間を再度再生
        SelnobexTime.SetTimeScale(1);
    }

    // プレイヤーが死亡したら（Field.csより呼ばれてきます）
    public void PlayerDead()
    {
        // Gives the opponent the win through their RcvOtherPlayerDeath, which acts only while
        // their result is still NotYetResult.
        m_PhotonView.RPC("RcvOtherPlayerDeath", PhotonTargets.Others);
    }

    // 他プレイヤーが死亡したら
    [PunRPC]
    public void RcvOtherPlayerDeath()
    {
        // ゲームのどちらか先に死亡が処理してたら無効にする
        if (MainManager.I.m_BattleResult == BATTLE_RESULT.NotYetResult)
        {
            // バトルリザルトを「勝ち」で決着
            MainManager.I.m_BattleResult = BATTLE_RESULT.Win;

            // エフェクト再生
            EffectMgr.I.PlayEffect(MAIN_EFFECT.EnemyDeathBoss, m_OtherPlayerObj.transform.position);

            // SE再生
            SoundMgr.I.PlaySe(SeType.PlayerDeath, 1);

            // 他プレイヤー消去
            m_OtherPlayerObj.gameObject.SetActive(false);

            // ステート変更
            MainFlow.I.ChangeState(MainFlow.State.Result);
        }
    }

    // オンライン接続を切る
    public void DisconectBattle()
    {
        // The outcome is decided in OnDisconnectedFromPhoton, not here.
        PhotonNetwork.Disconnect();
    }

    // 切断が終わったら呼ばれる
    void OnDisconnectedFromPhoton()
    {
        // ゲームのどちらか先に切断が処理してたら無効にする
        if (MainManager.I.m_BattleResult == BATTLE_RESULT.NotYetResult)
        {
            // 自分途中切断テキスト表示
            if (GameArchive.I.RegionIsJapan())
            {
                // Disconnecting while the battle is undecided counts as this player leaving: a
                // loss is added and saved, and the scene returns to the dock. Once a result is
                // set, a disconnect does nothing here.
                CommonDialog.I.AddText("戦闘から離脱しました。", 3);
            }
            else
            {
                CommonDialog.I.AddText("You have left the battle.", 3);
            }

            // 負け数++
            LocalDataMgr.I.m_GameData.m_LoseCount++;

            // データを保存
            LocalDataMgr.I.Save(LOCAL_DATA.GameData);

            // ドック画面に移動
            SceneSelecter.I.ChangeScene(SCENE.Dock);
        }
        // 対戦開始前なら
        else if (MainManager.I.m_BattleResult == BATTLE_RESULT.NotYetConnect)
        {
            // 他のプレイヤーが切断しましたテキスト表示
            if (GameArchive.I.RegionIsJapan())
            {
                // Before the battle starts, the disconnect is only a cancellation, and no loss is
                // counted.
                CommonDialog.I.AddText("デュエルをキャンセルしました。", 3);
            }
            else
            {
                CommonDialog.I.AddText("You have canceled Duel.", 3);
            }

            // ドック画面に移動
            SceneSelecter.I.ChangeScene(SCENE.Dock);
        }
    }

    // 残りを送る
    public void SendRemain()
    {
        // Sends MainManager.I.PlayerRemain; the receiver only shows it as text.
        m_PhotonView.RPC("RcvReamin", PhotonTargets.Others, MainManager.I.PlayerRemain);
    }

    // 残り受信
    [PunRPC]
    public void RcvReamin(int _value)
    {
        // テキストにセット
        MainBinder.I.m_DuelistRemainText.text = _value.ToString();
    }

    // ボムの残り数を送る
    public void SendBombNum(int _value, bool _use = false)
    {
        // _use tells the receiver whether to apply the bomb's effect or only update the count.
        m_PhotonView.RPC("RcvBombNum", PhotonTargets.Others, _value, _use);
    }

    // ボムの残り数受信
    [PunRPC]
    public void RcvBombNum(int _value, bool _use)
    {
        // テキストにセット
        m_OtherBombNum = _value;

        MainBinder.I.m_DuelistBombext.text = m_OtherBombNum.ToString();

        // 使用したなら
        if (_use)
        {
            // ボムの効果があるなら
            if (!MainManager.I.NoBombBlind)
            {
                // The opponent's bomb affects this client only when NoBombBlind is off; the count
                // above is updated either way.
                MainManager.I.UseOtherBomb();
            }
        }
    }

    // ドローン使用済み数送信
    public void SendDroneNum()
    {
        int sendDroneNum = MainManager.I.HaveDroneNum;

        // Sends the current HaveDroneNum; the receiver only shows it as text.
        m_PhotonView.RPC("RcvDroneNum", PhotonTargets.Others, sendDroneNum);
    }

    // ドローン使用済み数受信
    [PunRPC]
    public void RcvDroneNum(int _value)
    {
        // テキストにセット
        MainBinder.I.m_DuelistDroneText.text = _value.ToString();
    }

    // 船の種類を送る
    public void SendShipType(int _no)
    {
        m_PhotonView.RPC("RcvShipType", PhotonTargets.Others, _no);
    }

    // 船の種類受信
    [PunRPC]
    public void RcvShipType(int _value)
    {
        // Requires the opponent to be spawned, because m_OtherPlayerObj is used directly.
        m_OtherPlayerObj.SetShipType(_value);
    }

    // プレイヤー名と（自分の）レート値を送る
    public void SendPlayerName()
    {
        // The rating sent is the pre-battle value taken in Start, not the loss-adjusted one saved
        // in RcvOtherRating.
        m_PhotonView.RPC("RcvPlayerName", PhotonTargets.Others, GameArchive.I.PlayerName, m_MyTruePreRating);
    }

    // プレイヤー名と（相手の）レート値受信
    [PunRPC]
    public void RcvPlayerName(string _name, int _rating)
    {
        // テキストに名前をセット
        MainBinder.I.m_DuelistNameText.text = _name + ": " + _rating;

        // テキストに名前をセット
        m_OtherPlayerNameTitleText.text = "VS " + _name;

        // 対戦タイトルアニメを再生
        m_BattleTitleAnim.Play("BattleTitleShow");
    }

    // 武器配置を送る
    public void SendSetWeapon(int _weaponNo, int _indexX, int _indexY, int _rota)
    {
        m_PhotonView.RPC("RcvSetWeapon", PhotonTargets.Others, _weaponNo, _indexX, _indexY, _rota);
    }

    // 武器配置受信
    [PunRPC]
    public void RcvSetWeapon(int _weaponNo, int _indexX, int _indexY, int _rota)
    {
        // The weapon number, grid indices and rotation are passed through unchanged to the
        // opponent object.
        m_OtherPlayerObj.SetWeapon(_weaponNo, _indexX, _indexY, _rota);
    }

    // 武器破壊を送る
    public void SendBreakWeapon(int _indexX, int _indexY)
    {
        m_PhotonView.RPC("RcvBreakWeapon", PhotonTargets.Others, _indexX, _indexY);
    }

    // 武器破壊受信
    [PunRPC]
    public void RcvBreakWeapon(int _indexX, int _indexY)
    {
        m_OtherPlayerObj.BreakWeapon(_indexX, _indexY);
    }

    // 敵アイテムスポーンを送る
    public void SendSpawnEnmeyItem(int _enemyNo, Vector2 _pos, Vector2 _startVect)
    {
        m_PhotonView.RPC("RcvSpawnEnmeyItem", PhotonTargets.Others, _enemyNo, _pos, _startVect);
    }

    // 敵アイテムスポーン受信
    [PunRPC]
    public void RcvSpawnEnmeyItem(int _enemyNo, Vector2 _pos, Vector2 _startVect)
    {
        // Enemy numbers at or above m_AllEnemyNum fall back to 1; with 20 enemies, a received 25
        // spawns enemy 1.
        if (_enemyNo >= MainManager.I.m_AllEnemyNum)
        {
            _enemyNo = 1;
        }

        // 敵アイテムスポーン
        EnemyItem.I.SetAndStartEnemyItem(_enemyNo, _pos, _startVect);
    }

    // 敵アイテム取得送る
    public void SendGotEnmeyItem()
    {
        m_PhotonView.RPC("RcvOtherGotEnemyItem", PhotonTargets.Others);
    }

    // 敵アイテム取得受信
    [PunRPC]
    public void RcvOtherGotEnemyItem()
    {
        EnemyItem.I.RcvOtherGetEnmeyItem();
    }

    //  OtherPlayerTransf プロパティ
    public Transform OtherPlayerTransf
    {
        // Null until SpawnOtherPlayer has run.
        get { return m_OtherPlayerTransf; }
    }
}
