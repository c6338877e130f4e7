/*
 * Applies active-card effects and tracks timed buffs and debuffs. UseActiveCard runs the effect of
 * a card this player used, then forwards the card to the battle or coop manager.
 * OtherPlayerUseCardModule runs the effect of a card another player used against this one. Timed
 * effects go through GetBuff, which records a BuffData, picks a meter slot and changes the shared
 * stat fields. Update counts each timer down, and TimeOutBuffDebuff undoes the effect and drops
 * the entry. Meter images and labels are indexed by each entry's BuffNo, not by its list position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// バフ、デバフのデータ
/// </summary>
[System.Serializable]
public class BuffData
{
    /// <summary>
    /// Index into the meter image and text lists that display this entry; unrelated to its position
    /// in m_BuffList.
    /// </summary>
    public int BuffNo;
    public BUFF_TYPE BuffType;
    public BUFF_DEBUFF BuffDebuff;
    /// <summary>
    /// Timer counts down in Update while EndTime keeps the starting duration, so the meter fill is
    /// Timer / EndTime.
    /// </summary>
    public float Timer;
    public float EndTime;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_no">バフ番号</param>
    /// <param name="_type">タイプ</param>
    /// <param name="_buffDebuff">デバフかどうか</param>
    /// <param name="_timer">タイム</param>
    public BuffData(int _no, BUFF_TYPE _type, BUFF_DEBUFF _buffDebuff, float _timer)
    {
        BuffNo = _no;
        BuffType = _type;
        BuffDebuff = _buffDebuff;
        Timer = _timer;
        // EndTime starts equal to Timer, so a new entry's meter begins full.
        EndTime = _timer;
    }
}

/// <summary>
/// バフ、デバフを管理するクラス
/// </summary>
public class BuffMgr : MonoBehaviour
{
    /// <summary>
    /// Overlay on the bomb button, enabled while a SealedUsingBomb debuff runs.
    /// </summary>
    [SerializeField]
    private Image m_BombButtonSealedImage;

    /// <summary>
    /// Cloned for each new meter under m_MaterParent; the clone needs an Image on its root and a
    /// Text among its children.
    /// </summary>
    [SerializeField]
    private GameObject m_MaterObjBase;

    [SerializeField]
    private Transform m_MaterParent;

    // シングルトン
    public static BuffMgr I { get; private set; }

    // バフリスト
    [SerializeField]
    private List<BuffData> m_BuffList = new List<BuffData>();

    /// <summary>
    /// Paired lists, one meter image and one label per slot; slots are reused by later entries, and
    /// both lists only ever grow.
    /// </summary>
    private List<Image> m_BuffMaterImage = new List<Image>();
    private List<Text> m_BuffMaterText = new List<Text>();

    // v1.2.0 ここにないといけない変数たち
    public float m_BuffAllWeaponAttackRate = 1;
    /// <summary>
    /// Multiplier that Speed buffs raise and Speed debuffs lower by value/100; it returns to 1 when
    /// the entry ends.
    /// </summary>
    public float m_BuffMoveSpeed = 1;
    /// <summary>
    /// True while a SealedUsingBomb debuff runs.
    /// </summary>
    public bool m_BuffSealedUseBomb = false;
    public bool m_BuffMuteki = false;
    /// <summary>
    /// True while a CounterEnemy buff runs.
    /// </summary>
    public bool m_BuffCounterEnemy = false;

    /// <summary>
    /// Keeps the first instance as I; a later duplicate removes only its own component, not its
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (I != null)
        {
            Destroy(this);
            return;
        }
        I = this;
    }

    /// <summary>
    /// アクティブカードを使用したときの処理
    /// </summary>
    /// <param name="_moduleType">モジュールのタイプ</param>
    /// <param name="_value">内部の数値(ローカルのみ)</param>
    public void UseActiveCard(MODULE_CARD_EFFECT _moduleType, int _value)
    {
        // Cards whose master data is not marked as active are ignored before any redraw, sound or
        // network send.
        var module = ModuleCardMaster.I.GetModuleParam((int)_moduleType);

        if (module.isActiveCard == false)
            return;

        // カードを使用したので、カードを再度引く（カスタムモードはアクティブカードをイベントで使うため、ドローはしない）
        if (GameArchive.I.IsModeVoyage || GameArchive.I.IsModeTowardsTerra)
        {
            MainManager.I.DrawActiveCard();
        }

        // 自身がアクティブカードを使用したなら
        SoundMgr.I.PlaySe(SeType.SetWeaponMech);
        MainManager.I.DoMinSound(1f);

        // A case that returns early outside battle also skips the network send at the end, but the
        // redraw and sounds above have already run.
        switch (_moduleType)
        {
            case MODULE_CARD_EFFECT.SpawnWeapon:
                // Spawns _value weapons, each at its own random stage position; a value of 0 or
                // less spawns none.
                for (int i = 0; i < _value; i++)
                {
                    var _pos = StageMgr.I.GetRandomStagePos;
                    StageMgr.I.SpawnWeapon(_pos);
                }

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("兵器 ヲ 発見シタ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Found Weapon!", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.RepairWeapon:
                MainManager.I.RepairWeapon(_value);
                break;

            case MODULE_CARD_EFFECT.StockEnemy:
                // Outside battle this card does nothing and is not sent.
                if (GameArchive.I.IsBattle == false) { return; }
                MainManager.I.GetRandomEnemyStock(_value);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("敵機 ヲ 格納！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Stored Enemies!", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.Muteki:
                // Here the card value is the duration and the strength is 0, so the value sets how
                // long the shield lasts, in the units Update counts down.
                GetBuff(BUFF_TYPE.Muteki, BUFF_DEBUFF.Buff, 0, (float)_value);
                break;

            case MODULE_CARD_EFFECT.SendBackEnemy:
                if (GameArchive.I.IsBattle == false) { return; }
                // As with Muteki, the card value sets how long the counter stays up.
                GetBuff(BUFF_TYPE.CounterEnemy, BUFF_DEBUFF.Buff, 0, (float)_value);
                break;

            case MODULE_CARD_EFFECT.HeavyWeapon:
                // The value is a percentage: 50 raises a fresh attack rate from 1 to 1.5 for 15
                // time units.
                GetBuff(BUFF_TYPE.AllWeaponAttack, BUFF_DEBUFF.Buff, _value, 15.0f);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("ヘビーアタック！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Heavy Attack!", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.SpeedUp:
                GetBuff(BUFF_TYPE.Speed, BUFF_DEBUFF.Buff, _value, 15.0f);
                break;

            case MODULE_CARD_EFFECT.StealBomb:

                if (GameArchive.I.IsBattle == false) { return; }

                // The log line depends on the rival's last known bomb count, but AddBomb runs
                // either way; the receiving side subtracts the same amount.
                if (MultiBattleMgr.I.m_OtherBombNum > 0)
                {
                    // 喋らせる
                    if (GameArchive.I.RegionIsJapan())
                    {
                        UiMainPlayerLog.I.SetLog("相手 ノ カーゴ ヲ Hack!\nボム ヲ 奪ッタ！", 3.0f);
                    }
                    else
                    {
                        UiMainPlayerLog.I.SetLog("Hacked rival's Cargo!\nStole a bomb!", 3.0f);
                    }
                }

                MainManager.I.AddBomb(_value);
                break;

            // SendBoss, SendRotater, the message cards, SpawnAsteroid and IronWalls only log here;
            // their effect happens in OtherPlayerUseCardModule on the side that receives the card.
            case MODULE_CARD_EFFECT.SendBoss:
                if (GameArchive.I.IsBattle == false) { return; }

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("ボス艦 ヲ 転送シタ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Teleported a Boss Ship!", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.SendRotater:
                if (GameArchive.I.IsBattle == false) { return; }

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("大型敵機ヲ 転送シタ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Teleported a Big Enmey!", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.SendMesRival:
            case MODULE_CARD_EFFECT.SendMesNice:
                if (GameArchive.I.IsBattle == false) { return; }

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("メッセージ ヲ 送信", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Sent a Message", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.DropSingleShot:
                MainManager.I.DropSingleShot(_value);
                break;

            case MODULE_CARD_EFFECT.RemoveDebuff:
                if (GameArchive.I.IsBattle == false) { return; }

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("デバフ効果 ヲ 除去", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Removed All Debuff", 3.0f);
                }

                // Only entries marked as debuffs are ended; buffs keep running.
                RemoveAllDebuff();
                break;

            case MODULE_CARD_EFFECT.NegativeColor:
                if (GameArchive.I.IsBattle == false) { return; }

                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("世界 ノ 逆転 ニ\n相手 ハ 混乱 シテイル", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("The Rival is Confused by\nthe Reversal of the World", 3.0f);
                }
                // NegativeColor also clears this player's debuffs, while the color reversal runs
                // on the receiving side.
                RemoveAllDebuff();
                break;

            case MODULE_CARD_EFFECT.RemoveStageObj:
                // v1.3.0 障害物削除はデメリットが消えた
                SoundMgr.I.PlaySe(SeType.BreakStageObj);
                // Locally only the children of the obstacle root are hidden; the receiving side
                // hides the root itself.
                var stageObj = MainBinder.I.m_StageObj.transform;
                foreach (Transform child in stageObj)
                {
                    child.gameObject.SetActive(false);
                }

                // 時空の歪みを発生させる
                MainManager.I.NegativeEffect();
                break;

            case MODULE_CARD_EFFECT.BeTurret:
                SoundMgr.I.PlaySe(SeType.SetWeaponPowerUp);
                // Turret mode for 5 time units: attack +100% makes the rate 2.0, and speed -100%
                // makes the speed multiplier 1 - 1 = 0. Any running entries of either type are
                // replaced.
                GetBuff(BUFF_TYPE.AllWeaponAttack, BUFF_DEBUFF.Buff, 100, 5.0f);
                GetBuff(BUFF_TYPE.Speed, BUFF_DEBUFF.Debuff, 100, 5.0f);
                break;

            case MODULE_CARD_EFFECT.SpawnAsteroid:
                if (GameArchive.I.IsBattle == false) { return; }

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("アステロイド ヲ 転送！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Teleported a Asteroid", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.IronWalls:
                if (GameArchive.I.IsBattle == false) { return; }

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("相手惑星 ノ 壁 ガ 硬化！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("The wall on the opponent's\nplanet is hardened.", 3.0f);
                }
                break;
        }

        // 他のプレイヤーへ自分が使ったアクティブカードを送信する
        if (GameArchive.I.IsBattle && module.m_CoopOnly == false)
        {
            // In battle, each card not marked coop-only is forwarded with its value so the rival's
            // OtherPlayerUseCardModule can apply it.
            MultiBattleMgr.I.SendUseActiveCardModule((int)_moduleType,_value);
        }
        else if (GameArchive.I.IsCoop && module.m_BattleOnly == false)
        {
            // In coop, cards not marked battle-only are forwarded only while the coop state is
            // Multi.
            if (MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi)
            {
                MultiCoopMgr.I.SendUseActiveCardModule((int)_moduleType, _value);
            }
        }
    }

    /// <summary>
    /// 他のプレイヤーがアクティブカードを使ったときの処理
    /// </summary>
    /// <param name="_moduleType">モジュールタイプ</param>
    /// <param name="_value">内部の数値</param>
    public void OtherPlayerUseCardModule(int _moduleType, int _value)
    {
        // _value is the sender's card value, and its meaning differs by card: a duration for the
        // seals, a percentage for SpeedDown and WeakWeapon, a count or amount elsewhere.
        var module = ModuleCardMaster.I.GetModuleParam(_moduleType);

        if (module.isActiveCard == false)
            return;

        switch ((MODULE_CARD_EFFECT)_moduleType)
        {
            // SealEnemy and SealBomb pass _value as the seal duration with no strength.
            case MODULE_CARD_EFFECT.SealEnemy:
                // 敵ボタンは、特定の時間ボタンを無効にする
                SoundMgr.I.PlaySe(SeType.Alarm);
                GetBuff(BUFF_TYPE.SealedUsingEnemy, BUFF_DEBUFF.Debuff, 0, _value);
                break;

            case MODULE_CARD_EFFECT.SealBomb:
                // 爆弾は、特定の時間ボタンを無効にする
                SoundMgr.I.PlaySe(SeType.Alarm);
                GetBuff(BUFF_TYPE.SealedUsingBomb, BUFF_DEBUFF.Debuff, 0, _value);
                break;

            case MODULE_CARD_EFFECT.SpeedDown:
                SoundMgr.I.PlaySe(SeType.Alarm);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("...エンジンヲ Hack サレタ！\nノウリョク低下！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Engine was Hacked!\nLowering Power!", 3.0f);
                }
                // SpeedDown uses _value as a percentage for 15 time units: 30 takes a fresh
                // multiplier from 1 to 0.7.
                GetBuff(BUFF_TYPE.Speed, BUFF_DEBUFF.Debuff, _value, 15.0f);
                break;

            case MODULE_CARD_EFFECT.BreakWeapon:
                SoundMgr.I.PlaySe(SeType.Alarm);
                MainManager.I.DestroyRandomWeapon(_value);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("兵器 ヲ ヤラレタ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Weapons were destroyed!", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.SendBoss:
                SoundMgr.I.PlaySe(SeType.AlarmDanger);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("デカイノ ガ 転送サレタ！\nキヲツケロ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("A Huge One was Teleported!\nWatch out!", 3.0f);
                }

                // A random boss type is spawned once through the enemy-button spawner.
                EnemyNo _boss = CommonDefine.GetRandomBoss();
                StageMgr.I.SpawnEnemyButtonEnemy((int)_boss, 1);
                break;

            // HeavyWeapon and SpeedUp apply only to the player who used them, so the receiving
            // side does nothing.
            case MODULE_CARD_EFFECT.HeavyWeapon:
                break;

            case MODULE_CARD_EFFECT.WeakWeapon:
                SoundMgr.I.PlaySe(SeType.Alarm);
                GetBuff(BUFF_TYPE.AllWeaponAttack, BUFF_DEBUFF.Debuff, _value, 15.0f);
                break;

            case MODULE_CARD_EFFECT.GiftCash:
                SoundMgr.I.PlaySe(SeType.Rescue);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("ライバル カラ オ届ケ物ダ", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Gift from a rival", 3.0f);
                }


                // The gift is split into 20 drops at random positions with x and y between -5 and
                // 5. Integer division drops the remainder, so 105 gives 20 drops of 5.
                int _allMoney = _value;
                for (int i = 0; i < 20; i++)
                {
                    var _ranPos = new Vector2(Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f));
                    // v1.2.0 UIブレイク能力なし
                    MainManager.I.SpawnMoney(EnemyNo.None, _ranPos, _allMoney / 20, false);
                }
                break;

            case MODULE_CARD_EFFECT.SpeedUp:
                break;

            case MODULE_CARD_EFFECT.StealBomb:
                // When this player has no bombs, nothing is taken and no alarm sounds; otherwise
                // _value bombs are subtracted.
                if (MainManager.I.BombNum <= 0) { return; }

                SoundMgr.I.PlaySe(SeType.Alarm);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("カーゴ ヲ Hackサレタゾ!\nボム ヲ 奪ワレタ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Was Hacked Cargo!\nWad Stolen a bomb!", 3.0f);
                }

                MainManager.I.AddBomb(-_value);
                break;

            case MODULE_CARD_EFFECT.SendRotater:
                SoundMgr.I.PlaySe(SeType.Alarm);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("相手 カラ 転送ダ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Big Enemy was Teleported!", 3.0f);
                }

                StageMgr.I.SpawnEnemyButtonEnemy((int)EnemyNo.Rotater, 1);
                break;

            case MODULE_CARD_EFFECT.SendMesRival:
                // The message cards are ignored outside battle.
                if (GameArchive.I.IsBattle == false) { return; }

                SoundMgr.I.PlaySe(SeType.AlarmSignal);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("メッセージ ヲ 受信\n「オ前 ハ ライバル ダ」", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Recieve a Message\n' You're a Rival '", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.SendMesNice:
                if (GameArchive.I.IsBattle == false) { return; }

                SoundMgr.I.PlaySe(SeType.AlarmSignal);

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("メッセージ ヲ 受信\n「ヨク耐エタナ。\u3000次 ハ ドウダ？」", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Recieve a Message\n' Well It Endured. What About Next? '", 3.0f);
                }
                break;

            case MODULE_CARD_EFFECT.NegativeColor:

                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("惑星 ノ 様子 ガ オカシイ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("The State of the Planet is Strange!", 3.0f);
                }

                // 負のモードにするとする
                MainManager.I.ReverseNegative();

                break;

            case MODULE_CARD_EFFECT.RemoveStageObj:
                // 障害物は削除する
                MainManager.I.DoMinSound(1f);
                SoundMgr.I.PlaySe(SeType.BreakStageObj);
                // Here the whole obstacle root is hidden, unlike on the sender's side, where only
                // its children are hidden.
                MainBinder.I.m_StageObj.SetActive(false);

                // 時空の歪みを発生させる
                MainManager.I.NegativeEffect();
                break;

            case MODULE_CARD_EFFECT.SpawnAsteroid:
                SoundMgr.I.PlaySe(SeType.AlarmDanger);
                // 喋らせる

                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("アステロイド ガ 接近中！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("Asteroid is Coming!", 3.0f);
                }
                
                StageMgr.I.SpawnAsteroid();
                break;

            case MODULE_CARD_EFFECT.IronWalls:
                SoundMgr.I.PlaySe(SeType.ironWalls);
                // 喋らせる
                if (GameArchive.I.RegionIsJapan())
                {
                    UiMainPlayerLog.I.SetLog("壁 ヲ 硬化 サレタ！", 3.0f);
                }
                else
                {
                    UiMainPlayerLog.I.SetLog("The walls were harden!", 3.0f);
                }
                // This sets only a MainManager flag; no BuffData entry is made, so no meter
                // appears and nothing in this class clears it.
                MainManager.I.m_IronWalls = true;
                break;
        }
    }

    /// <summary>
    /// バフ、デバフ取得
    /// </summary>
    /// <param name="_type">タイプ</param>
    /// <param name="_buffDebuff">デバフかどうか</param>
    /// <param name="_value">効果量</param>
    /// <param name="_time">効果時間</param>
    public void GetBuff(BUFF_TYPE _type, BUFF_DEBUFF _buffDebuff, int _value, float _time)
    {
        // 現在の有効バフリストにすでに同じタイプのスキルがある場合はデータを入れ替える
        bool findBuff = false;
        // Which meter slot the buff shows on: the overwritten entry's, else the lowest free one.
        int overWriteNo = 0;

        // 後ろからバフを調べて、同じ名前の効果（たとえばSildなど）があったら新しいスキルで上書きする
        // ただ、上書きするとマテリアルが増えない問題があるかもしれないので注意（今の所は新データにしても配列番号が同じなので、おそらく処理自体は問題ないかと）
        for (int i = m_BuffList.Count - 1; i >= 0; i--)
        {
            // An existing entry of the same type is ended first, which undoes its effect. Because
            // Speed and AllWeaponAttack reset to 1 on timeout, a repeat replaces rather than
            // stacks, and at most one entry per type is ever in the list.
            if (m_BuffList[i].BuffType == _type)
            {
                overWriteNo = m_BuffList[i].BuffNo;
                TimeOutBuffDebuff(i);
                findBuff = true;
            }
        }

        // もし同じ効果がなかったら、新規リストとして追加する
        if (findBuff == false)
        {
            // A fresh entry takes the lowest meter slot that no running entry holds.
            while (m_BuffList.Exists(buff => buff.BuffNo == overWriteNo))
            {
                // Example: with entries on slots 0 and 2, a new type gets slot 1; with slots 0 and
                // 1 taken, it gets slot 2.
                overWriteNo++;
            }
        }
        // 上書き分の状態を入れる
        m_BuffList.Add(new BuffData(overWriteNo, _type, _buffDebuff, _time));

        // もしマテリアルの数でバフ個数の方が多かったら新しいマテリアルを生成する
        if (m_BuffList.Count > m_BuffMaterImage.Count)
        {
            // A meter is created only when entries outnumber meters, that is when every meter is
            // in use; the new entry's free slot is then the new meter's index.
            var _materObj = Instantiate(m_MaterObjBase, m_MaterParent,false);

            var _image = _materObj.GetComponent<Image>();
            m_BuffMaterImage.Add(_image);

            var _text = _materObj.transform.GetComponentInChildren<Text>();
            m_BuffMaterText.Add(_text);

            overWriteNo = m_BuffList.Count - 1;
        }

        // テキストを設定
        m_BuffMaterText[overWriteNo].text = _type.ToString();
        m_BuffMaterText[overWriteNo].color = StageMgr.I.GetCurrentStageData.m_GroundColor;

        // The meter color marks the side: the stage's player color for buffs, its enemy color for
        // debuffs.
        if (_buffDebuff == BUFF_DEBUFF.Buff)
        {
            m_BuffMaterImage[overWriteNo].color = StageMgr.I.GetCurrentStageData.m_PlayerColor;
        }
        else
        {
            m_BuffMaterImage[overWriteNo].color = StageMgr.I.GetCurrentStageData.m_EnemyColor;
        }

        // 効果を発動
        if (_buffDebuff == BUFF_DEBUFF.Buff)
        {
            // Buffs raise the shared stats. _value is a percentage, so 25 adds 0.25 to a
            // multiplier.
            switch (_type)
            {
                default:
                    // A type without a buff effect still keeps its entry and meter; only the error
                    // is logged.
                    Debug.LogError("効果がまだ出来ていません");
                    break;

                case BUFF_TYPE.AllWeaponAttack:
                    m_BuffAllWeaponAttackRate += (float)_value / 100;
                    break;

                case BUFF_TYPE.CounterEnemy:
                    m_BuffCounterEnemy = true;
                    // 喋らせる
                    if (GameArchive.I.RegionIsJapan())
                    {
                        UiMainPlayerLog.I.SetLog("エネミーシールド起動", 3.0f);
                    }
                    else
                    {
                        UiMainPlayerLog.I.SetLog("Send Back Enemy is Ready!", 3.0f);
                    }
                    break;

                case BUFF_TYPE.Speed:
                    m_BuffMoveSpeed += (float)_value / 100;

                    // 喋らせる
                    if (GameArchive.I.RegionIsJapan())
                    {
                        UiMainPlayerLog.I.SetLog("スピードアップ！", 3.0f);
                    }
                    else
                    {
                        UiMainPlayerLog.I.SetLog("Speed Up!", 3.0f);
                    }
                    break;

                case BUFF_TYPE.Muteki:
                    // v1.2.0 発動する
                    MainManager.I.m_PlayerMuteki = true;
                    MainManager.I.m_SieldTranf.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            switch (_type)
            {
                default:
                    Debug.LogError("効果がまだ出来ていません");
                    break;

                case BUFF_TYPE.AllWeaponAttack:
                    // Debuffs lower the same multipliers that buffs raise, by value/100.
                    m_BuffAllWeaponAttackRate -= (float)_value / 100;

                    // 喋らせる
                    if (GameArchive.I.RegionIsJapan())
                    {
                        UiMainPlayerLog.I.SetLog("...兵器ヲ Hack サレタ！\nノウリョク低下！", 3.0f);
                    }
                    else
                    {
                        UiMainPlayerLog.I.SetLog("...Weapon was Hacked!\nLowering Power!", 3.0f);
                    }
                    break;

                case BUFF_TYPE.Speed:
                    m_BuffMoveSpeed -= (float)_value / 100;
                    break;

                case BUFF_TYPE.SealedUsingBomb:
                    // v1.2.0 発動する
                    m_BuffSealedUseBomb = true;
                    m_BombButtonSealedImage.enabled = true;

                    // 喋らせる
                    if (GameArchive.I.RegionIsJapan())
                    {
                        UiMainPlayerLog.I.SetLog("ボムヲ Hack サレタ！\nツカエナイ！", 3.0f);
                    }
                    else
                    {
                        UiMainPlayerLog.I.SetLog("...Bom was Hacked!\nCan't Use It!", 3.0f);
                    }
                    break;

                // The enemy buttons are sealed by MultiBattleMgr with the same duration; the entry
                // here only drives the meter.
                case BUFF_TYPE.SealedUsingEnemy:
                    // v1.2.0 バトルマネージャのボタン状態を切替える
                    MultiBattleMgr.I.CantEnemyButton(_time);

                    // 喋らせる
                    if (GameArchive.I.RegionIsJapan())
                    {
                        UiMainPlayerLog.I.SetLog("エネミーヲ Hack サレタ！\nツカエナイ！", 3.0f);
                    }
                    else
                    {
                        UiMainPlayerLog.I.SetLog("...Enemy was Hacked!\nCan't Use It!", 3.0f);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// タイマーを減らすとき
    /// </summary>
    void Update()
    {
        // あとマテリアルの更新も
        if (m_BuffList.Count > 0)
        {
            // バフの時間を減らす
            for (int i = m_BuffList.Count - 1; i >= 0; i--)
            {
                // Only entries with time left are counted down. Example: a duration of 15 at a
                // world speed of 0.5 per frame shows fill 0.5 after 15 frames and ends after 30.
                if (m_BuffList[i].Timer > 0)
                {
                    // The timer goes down by SelnobexTime.GetWorldSpeed() per frame rather than by
                    // deltaTime, so the duration is in that unit.
                    m_BuffList[i].Timer -= SelnobexTime.GetWorldSpeed();

                    // マテリアルの表示度合を更新する
                    m_BuffMaterImage[m_BuffList[i].BuffNo].fillAmount = m_BuffList[i].Timer / m_BuffList[i].EndTime;

                    // もし非アクティブだったら、アクティブにする
                    if (!m_BuffMaterImage[m_BuffList[i].BuffNo].gameObject.activeSelf)
                    {
                        // Meters are switched on here, because GetBuff only sets their label and
                        // colors.
                        m_BuffMaterImage[m_BuffList[i].BuffNo].gameObject.SetActive(true);
                    }

                    // 効果時間が過ぎたらバフを削除する
                    if (m_BuffList[i].Timer <= 0)
                    {
                        // Walking from the end keeps the remaining lower indexes valid after
                        // TimeOutBuffDebuff removes this entry.
                        m_BuffMaterImage[m_BuffList[i].BuffNo].gameObject.SetActive(false);
                        TimeOutBuffDebuff(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// バフデバフが時間切れした時に実行する
    /// </summary>
    public void TimeOutBuffDebuff(int _listIndex)
    {
        // Undoes an entry by resetting its stat to the neutral value rather than subtracting the
        // entry's amount, then hides its meter and removes the entry. _listIndex must be valid,
        // and callers walk the list from the end because of the RemoveAt.
        switch (m_BuffList[_listIndex].BuffType)
        {
            default:
                Debug.LogError("効果がまだ出来ていません");
                break;

            case BUFF_TYPE.AllWeaponAttack:
                // Resetting to 1 drops the effect of whichever attack entry was running, buff or
                // debuff, since both share this type.
                m_BuffAllWeaponAttackRate = 1;
                break;

            case BUFF_TYPE.CounterEnemy:
                m_BuffCounterEnemy = false;
                break;

            case BUFF_TYPE.Speed:
                m_BuffMoveSpeed = 1;
                break;

            case BUFF_TYPE.Muteki:
                // v1.2.0 無敵フィールドを解除
                MainManager.I.m_PlayerMuteki = false;
                MainManager.I.m_SieldTranf.gameObject.SetActive(false);
                break;

            case BUFF_TYPE.SealedUsingBomb:
                m_BuffSealedUseBomb = false;
                m_BombButtonSealedImage.enabled = false;
                break;

            case BUFF_TYPE.SealedUsingEnemy:
                // Nothing to undo here; the seal was handed to MultiBattleMgr together with its
                // duration.
                break;
        }

        // 可視化用のマテリアルを非アクティブにする
        m_BuffMaterImage[m_BuffList[_listIndex].BuffNo].gameObject.SetActive(false);

        // リストから削除する
        m_BuffList.RemoveAt(_listIndex);
    }

    /// <summary>
    /// Ends every debuff entry through TimeOutBuffDebuff, walking from the end so that removals do
    /// not shift entries not yet visited. Effects set outside the list, such as IronWalls, are not
    /// touched.
    /// </summary>
    public void RemoveAllDebuff()
    {
        // 全アクティブバフを走査して、
        // もしバフタイプだったら無視、デバフだったらバフを削除する
        for (int i = m_BuffList.Count - 1; i >= 0; i--)
        {
            if (m_BuffList[i].BuffDebuff == BUFF_DEBUFF.Debuff)
            {
                TimeOutBuffDebuff(i);
            }
        }
    }
}
