/*
 * Keeps a fixed pool of enemy objects for each enemy type and hands them out as spawns. EnemyInit
 * must run first: it creates every pool slot inactive, seeds the mutation countdown and the
 * loop-line positions, and starts the two-phase rhythm. Spawn requests go from SpawnCycle,
 * SpawnCycleNoMainMode or direct calls into SpawnEnemy. SpawnEnemy turns random types and areas
 * into a world position, then hands off to InstanceEnemy, which reuses the next slot through a
 * per-type ring cursor (m_Count). The same cursor and slot indexes are exposed for reading,
 * restoring and for remote death or damage messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;

/// <summary>
/// 敵管理
/// </summary>
public class EnemyMgr : MonoBehaviour
{

  private void Awake()
  {
    if (I != null) { Destroy(this.gameObject); return; }
    I = this;
  }
  public static EnemyMgr I { get; private set; }

  #region private member
  /// <summary>敵グループリズムIndex</summary>
  private int m_CurrentRhythm = 0;
  /// <summary>敵の移動リズムタイミング</summary>
  [SerializeField]
  private float m_TimeRhythm = 1.0f;
  /// <summary>敵のデータ</summary>
  [SerializeField]
  private EnemyData[] m_EnemyData = null;
  /// <summary>敵の生成親</summary>
  [SerializeField]
  private Transform m_EnemyParent = null;
  /// <summary>エリート敵の生成親</summary>
  [SerializeField]
  private Transform m_EliteEnemyParent = null;

  /// <summary>ランダムで生成される敵の種類</summary>
  [SerializeField]
  private EnemyNo[] m_RandomEnemyArray = null;
  /// <summary>ボヤージュで出現する敵の種類</summary>
  [SerializeField]
  private EnemyNo[] m_VoyageEnemyArray = null;

  /// <summary>エリート敵、ボスのアクティブ管理</summary>
  private List<GameObject> m_EliteObjList = new List<GameObject>();
  /// <summary>描画用のボスのインデックス</summary>
  private int m_BossSpawnCount = -2;


  /// <summary>プレイヤーとこの距離内に敵出現禁止</summary>
  private float m_NearDistance = 3.0f;

  /// <summary>ループするXライン</summary>
  private float m_LineLoopPosX = 0;
  /// <summary>ループするYライン</summary>
  private float m_LineLoopPosY = 0;
  /// <summary>Xライン使用中フラグ</summary>
  private bool m_IsLoopLineX = false;

  /// <summary>
  /// Counts down the mutation-capable spawns left before the next one is flagged as a mutant.
  /// InstanceEnemy decrements it and re-rolls it after each mutant, and EnemyInit overwrites this
  /// starting value.
  /// </summary>
  private int _NextMutateEnemy = 300;

  #endregion private member

  /// <summary>
  /// 初期化
  /// </summary>
  public void EnemyInit()
  {
    int _intervalMax = CommonDefine.APPEAR_MUTANT_ENEMY_INTERVAL_MAX;
    // The upper bound shrinks by 3 per stage number but stays between 250 and the constant
    // maximum; stage 10, for example, lowers it by 30. Integer Random.Range excludes its maximum,
    // so the countdown starts between 80 and one below that bound.
    _intervalMax = Mathf.Clamp(_intervalMax - MainManager.I.CurrentStageNo * 3, 250, CommonDefine.APPEAR_MUTANT_ENEMY_INTERVAL_MAX);

    _NextMutateEnemy = UnityEngine.Random.Range(80, _intervalMax);
    // 敵のリズムスタート
    StartCoroutine(RhythmCycle());
    // 敵の配置情報を取得しておく
    m_LineLoopPosX = Mathf.Floor(UnityEngine.Random.Range(StageMgr.I.StageMinPos.x, StageMgr.I.StageMaxPos.x));
    // Both loop lines start at a random whole-number coordinate inside the stage bounds; LoopLine
    // spawns then step them by 2.
    m_LineLoopPosY = Mathf.Floor(UnityEngine.Random.Range(StageMgr.I.StageMinPos.y, StageMgr.I.StageMaxPos.y));

    // 生成位置
    Vector2 _spawnPos = Vector2.zero;
    // 生成角度
    Quaternion _rot = Quaternion.Euler(0, 0, 0);
    // InstanceEnemy and the index methods address m_EnemyData by the numeric EnemyNo, so element i
    // is the pool for enemy number i. Each element gets m_CanPoolNum slots.
    for (int _i = 0, _max = m_EnemyData.Length; _i < _max; _i++)
    {
      // 可算数をアクティブ事分生成する
      int _count = m_EnemyData[_i].m_CanPoolNum;
      // ポジションを入る
      m_EnemyData[_i].m_PoolObjs = new GameObject[_count];
      m_EnemyData[_i].m_EnemyParam = new EnemyCommonParam[_count];
      Transform _spawnParent;
      // Elite types are parented under m_EliteEnemyParent, which keeps them out of DisableAllEnemy
      // because that method only walks m_EnemyParent.
      if (CommonDefine.IsElite(m_EnemyData[_i].m_EnemyNo))
      {
        _spawnParent = m_EliteEnemyParent;
      }
      else
      {
        _spawnParent = m_EnemyParent;
      }
      for (int _j = 0; _j < _count; _j++)
      {
        GameObject _enemyObj = Instantiate(m_EnemyData[_i].m_EnemyPrefab, _spawnPos, _rot, _spawnParent);
        EnemyCommonParam _enemyParam = _enemyObj.GetComponent<EnemyCommonParam>();
        // m_BossSpawnCount starts at -2 and rises across all boss types in array order. The first
        // boss object created gets sorting order -1, the next 0, and so on, so each boss draws at
        // its own order.
        if (CommonDefine.IsBoss(m_EnemyData[_i].m_EnemyNo))
        {
          // ボスだったら
          m_BossSpawnCount++;
          SortingGroup _sortG = _enemyObj.GetComponent<SortingGroup>();
          if (_sortG)
          {
            _sortG.sortingOrder = m_BossSpawnCount;
          }
        }
        // Slots start inactive; InstanceEnemy activates them on demand.
        _enemyObj.SetActive(false);
        m_EnemyData[_i].m_PoolObjs[_j] = _enemyObj;
        m_EnemyData[_i].m_EnemyParam[_j] = _enemyParam;
        // m_Index equals the slot position, which is the _index that RcvEnemyDeathFromOther and
        // RcvBossDamage look up.
        _enemyParam.m_Index = _j;
      }
    }
    // A full garbage collection is forced once, after all pool objects have been created.
    System.GC.Collect();
  }

  /// <summary>
  /// リズムを刻む
  /// </summary>
  private IEnumerator RhythmCycle()
  {
    // The wait object is built once, so changing m_TimeRhythm after the coroutine starts has no
    // effect. WaitForSeconds runs on scaled time.
    WaitForSeconds _rhythmDelay = new WaitForSeconds(m_TimeRhythm);
    while (true)
    {
      yield return _rhythmDelay;
      // 加算
      if (m_CurrentRhythm == 0)
      {
        m_CurrentRhythm = 1;
      }
      else
      {
        m_CurrentRhythm = 0;
      }
    }
  }

  /// <summary>
  /// ウェイブ内の敵生成サイクル
  /// </summary>
  /// <param name="_data">グループデータ</param>
  /// <returns></returns>
  public IEnumerator SpawnCycle(EnemyGroupData _data, bool _fromBattleEnemyButton = false)
  {
    // All three reductions write back into _data, so the caller's group keeps the reduced
    // m_EnemyNum. Each one applies only while the count is at least 20 and truncates toward zero:
    // 25 becomes 20 here, and on SpaceTrucker that 20 then becomes 16.
    if (LocalDataMgr.I.m_GameData.m_UpgradeNum < CommonDefine.END_NEWBIE_UPGRADE)
    {
      // 強化数による敵の増員制御
      if (_data.m_EnemyNum >= 20)
      {
        _data.m_EnemyNum = (int)(_data.m_EnemyNum * 0.8f);
      }
    }

    // 難易度による敵の増員制御
    if (_data.m_EnemyNum >= 20 && GameArchive.I.CurrentDifficulty == DIFFICULTY.SpaceTrucker)
    {
      _data.m_EnemyNum = (int)(_data.m_EnemyNum * 0.8f);
    }

    // カードモジュールによる敵の出現数を調整
    if (_data.m_EnemyNum >= 20 && MainManager.I.RateSpawnEnemyCardModule != 1.0f)
    {
      // The card-module rate is applied only when it differs from 1.0; a rate of 1.5 would turn 20
      // into 30.
      _data.m_EnemyNum = (int)(_data.m_EnemyNum * MainManager.I.RateSpawnEnemyCardModule);
    }

    // A non-positive interval spawns the whole group in this frame. Starting from m_Count 0, the
    // counter then equals m_EnemyNum, so the timed loop below does not run.
    if (_data.m_Interval <= 0.0f)
    {
      // 一回で生成する
      for (int _i = 0; _i < _data.m_EnemyNum; _i++)
      {
        // m_Count + 1 gives SpawnEnemy a 1-based position in the group, which drives the
        // every-15th corner rule, the ring placement and the LoopBox4 quadrant.
        SpawnEnemy(_data.m_EnemyNo, _data.m_SpawnArea, _data.m_Count + 1, _data.m_EnemyNum, _fromBattleEnemyButton);
        _data.m_Count++;
      }
    }
    WaitForSeconds _delay = new WaitForSeconds(_data.m_Interval);
    // Otherwise one enemy spawns per interval. Because m_Count lives on _data, a group restarted
    // with the same object resumes from its current count.
    while (_data.m_Count < _data.m_EnemyNum)
    {
      yield return _delay;
      SpawnEnemy(_data.m_EnemyNo, _data.m_SpawnArea, _data.m_Count + 1, _data.m_EnemyNum, _fromBattleEnemyButton);
      _data.m_Count++;
    }
  }

  /// <summary>
  /// ボヤージュ。漂流する敵を生成する
  /// </summary>
  /// <returns></returns>
  public IEnumerator SpawnCycleNoMainMode()
  {
    // Runs until the coroutine is stopped. When a boss or Rotater is drawn from
    // m_VoyageEnemyArray, that interval passes with no spawn and no voyage enemy counted.
    while (true)
    {
      // 敵生成までの僅少ディレイ
      yield return new WaitForSeconds(StageMgr.I.m_NoMainModeEnemySpawnTime);
      // ランダムで生成する敵を選ぶ
      EnemyNo _no = m_VoyageEnemyArray[UnityEngine.Random.Range(0, m_VoyageEnemyArray.Length)];
      if (!CommonDefine.IsBoss(_no) && _no != EnemyNo.Rotater)
      {
        // A group size of 1 makes SpawnEnemy's ring limit 1, and PlayerAroundModeVoyage replaces
        // the passed index of 0 with its own random slot.
        SpawnEnemy(_no, ENEMY_SPAWN_AREA.PlayerAroundModeVoyage, 0, 1);
        StageMgr.I.CountUpVoyageEnemy();
      }
    }
  }


  /// <summary>
  /// 敵生成
  /// </summary>
  public void SpawnEnemy(EnemyNo _no, ENEMY_SPAWN_AREA _area, int _countIndex = 0, int _groupNum = 1, bool _fromBattleEnemyButton = false)
  {
    // ランダムだったら生成する時に決める
    if (_no == EnemyNo.RandomEnemy)
    {
      // RandomEnemy is replaced by a uniform pick from m_RandomEnemyArray before anything else
      // reads _no.
      _no = m_RandomEnemyArray[UnityEngine.Random.Range(0, m_RandomEnemyArray.Length)];
    }

    // Free spawns whose index is a multiple of 15, such as the 15th and 30th of a group, go to a
    // corner instead. The default index 0 also qualifies.
    if (_area == ENEMY_SPAWN_AREA.Free && _countIndex % 15 == 0)
    {
      // 15に1回コーナーを強制する
      _area = ENEMY_SPAWN_AREA.RandomCorner;
    }
    // コーナー出現だったらランダムで移動する時に決める
    if (_area == ENEMY_SPAWN_AREA.RandomCorner)
    {
      // Integer Random.Range(0, 4) yields 0 to 3, so each corner has a one-in-four chance; default
      // only shares case 0's branch.
      switch (UnityEngine.Random.Range(0, 4))
      {
        default:
        case 0:
          {
            _area = ENEMY_SPAWN_AREA.UpLeft;
            break;
          }
        case 1:
          {
            _area = ENEMY_SPAWN_AREA.UpRight;
            break;
          }
        case 2:
          {
            _area = ENEMY_SPAWN_AREA.BottomLeft;
            break;
          }
        case 3:
          {
            _area = ENEMY_SPAWN_AREA.BottomRight;
            break;
          }
      }
    }
    // ライン出現だったらランダムで移動する時に決める
    else if (_area == ENEMY_SPAWN_AREA.RandomLine)
    {
      // Same one-in-four pick, here among the four stage edges.
      switch (UnityEngine.Random.Range(0, 4))
      {
        default:
        case 0:
          {
            _area = ENEMY_SPAWN_AREA.UpLine;
            break;
          }
        case 1:
          {
            _area = ENEMY_SPAWN_AREA.BottomLine;
            break;
          }
        case 2:
          {
            _area = ENEMY_SPAWN_AREA.LeftLine;
            break;
          }
        case 3:
          {
            _area = ENEMY_SPAWN_AREA.RightLine;
            break;
          }
      }
    }

    // 位置を決める
    Vector2 _pos = Vector2.zero;
    switch (_area)
    {
      default:
      case ENEMY_SPAWN_AREA.Free:
        {
          // Free picks a uniform point inside the stage and re-rolls while it lies within
          // m_NearDistance (3 units) of the player.
          do
          {
            _pos.x = UnityEngine.Random.Range(StageMgr.I.StageMinPos.x, StageMgr.I.StageMaxPos.x);
            _pos.y = UnityEngine.Random.Range(StageMgr.I.StageMinPos.y, StageMgr.I.StageMaxPos.y);
          } while (CheckNear(_pos));
          break;
        }
      case ENEMY_SPAWN_AREA.UpLeft:
        {
          _pos.x = StageMgr.I.StageMinPos.x;
          _pos.y = StageMgr.I.StageMaxPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.UpRight:
        {
          _pos.x = StageMgr.I.StageMaxPos.x;
          _pos.y = StageMgr.I.StageMaxPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.BottomLeft:
        {
          _pos.x = StageMgr.I.StageMinPos.x;
          _pos.y = StageMgr.I.StageMinPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.BottomRight:
        {
          _pos.x = StageMgr.I.StageMaxPos.x;
          _pos.y = StageMgr.I.StageMinPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.UpLine:
        {
          _pos.x = UnityEngine.Random.Range(StageMgr.I.StageMinPos.x, StageMgr.I.StageMaxPos.x);
          _pos.y = StageMgr.I.StageMaxPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.BottomLine:
        {
          _pos.x = UnityEngine.Random.Range(StageMgr.I.StageMinPos.x, StageMgr.I.StageMaxPos.x);
          _pos.y = StageMgr.I.StageMinPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.LeftLine:
        {
          _pos.x = StageMgr.I.StageMinPos.x;
          _pos.y = UnityEngine.Random.Range(StageMgr.I.StageMinPos.y, StageMgr.I.StageMaxPos.y);
          break;
        }
      case ENEMY_SPAWN_AREA.RightLine:
        {
          _pos.x = StageMgr.I.StageMaxPos.x;
          _pos.y = UnityEngine.Random.Range(StageMgr.I.StageMinPos.y, StageMgr.I.StageMaxPos.y);
          break;
        }
      case ENEMY_SPAWN_AREA.Center:
        {
          _pos.x = 0.0f;
          _pos.y = 0.0f;
          break;
        }
      case ENEMY_SPAWN_AREA.PlayerPos:
        {
          // The position is jittered up to 1 unit on each axis around EnemyTargetTransf, with no
          // near-player check.
          _pos.x = MainManager.I.EnemyTargetTransf.position.x + UnityEngine.Random.Range(-1.0f, 1.0f);
          _pos.y = MainManager.I.EnemyTargetTransf.position.y + UnityEngine.Random.Range(-1.0f, 1.0f);
          break;
        }
      case ENEMY_SPAWN_AREA.LoopLine:
        {
          // LoopLine alternates edges on each call. One spawn goes 0.1 units below the bottom edge
          // at m_LineLoopPosX, the next 0.1 units left of the left edge at m_LineLoopPosY.
          if (m_IsLoopLineX)
          {
            m_IsLoopLineX = false;
            _pos.x = m_LineLoopPosX;
            _pos.y = StageMgr.I.StageMinPos.y - 0.1f;
            // Stepping by 2 and wrapping to min + 2 walks along the edge. With x bounds -10 to 10
            // and a start of 7, spawns land at 7, then 9, then -8, because the next value, 11,
            // reached the maximum.
            m_LineLoopPosX += 2;
            if (m_LineLoopPosX >= StageMgr.I.StageMaxPos.x)
            {
              m_LineLoopPosX = StageMgr.I.StageMinPos.x + 2; ;
            }
          }
          else
          {
            m_IsLoopLineX = true;
            _pos.x = StageMgr.I.StageMinPos.x - 0.1f;
            _pos.y = m_LineLoopPosY;
            m_LineLoopPosY += 2;
            if (m_LineLoopPosY >= StageMgr.I.StageMaxPos.y)
            {
              m_LineLoopPosY = StageMgr.I.StageMinPos.y + 2; ;
            }
          }
          break;
        }
      case ENEMY_SPAWN_AREA.LoopBox4:
        {
          // LoopBox4 picks a quadrant from the index: 0 has x and y below zero, 1 has x above and
          // y below, 2 has x below and y above, and 3 has both above. The point is re-rolled
          // within that quadrant while it is too close to the player.
          int _area2 = _countIndex % 4;
          do
          {
            switch (_area2)
            {
              case 0:
                {
                  _pos.x = UnityEngine.Random.Range(StageMgr.I.StageMinPos.x, 0.0f);
                  _pos.y = UnityEngine.Random.Range(StageMgr.I.StageMinPos.y, 0.0f);
                  break;
                }
              case 1:
                {
                  _pos.x = UnityEngine.Random.Range(0.0f, StageMgr.I.StageMaxPos.x);
                  _pos.y = UnityEngine.Random.Range(StageMgr.I.StageMinPos.y, 0.0f);
                  break;
                }
              case 2:
                {
                  _pos.x = UnityEngine.Random.Range(StageMgr.I.StageMinPos.x, 0.0f);
                  _pos.y = UnityEngine.Random.Range(0.0f, StageMgr.I.StageMaxPos.y);
                  break;
                }
              case 3:
                {
                  _pos.x = UnityEngine.Random.Range(0.0f, StageMgr.I.StageMaxPos.x);
                  _pos.y = UnityEngine.Random.Range(0.0f, StageMgr.I.StageMaxPos.y);
                  break;
                }
            }
          } while (CheckNear(_pos)); // プレイヤーがいたらまた出す
          break;
        }
      case ENEMY_SPAWN_AREA.PlayerAround:
      case ENEMY_SPAWN_AREA.CenterAroundWide:
      case ENEMY_SPAWN_AREA.PlayerAroundModeVoyage:
        {
          // 同時に生成できる最大数、これより多く生成されたら次の可ランクを回す
          int _limit = 20;
          // _limit is the number of slots on one ring: at most 20, and fewer for small groups. A
          // group of 8, for example, spreads over 8 directions.
          if (_groupNum < _limit)
          {
            _limit = _groupNum;
          }

          // 中心からの距離、これに加算する
          float _distance = 20.0f;
          // プレイヤー座標を取る
          _pos = (Vector2)MainManager.I.EnemyTargetTransf.position;
          // CenterAroundWide builds its ring around the world origin at 30 units, instead of
          // around the target at 20.
          if (_area == ENEMY_SPAWN_AREA.CenterAroundWide)
          {
            _distance = 30.0f;
            _pos = Vector2.zero;
          }
          else if (_area == ENEMY_SPAWN_AREA.PlayerAroundModeVoyage)
          {
            // Voyage ignores the passed index and picks a random slot from 1 to _limit. It centres
            // on the player, 40 to 50 units out.
            _countIndex = UnityEngine.Random.Range(1, _limit + 1);
            // 中心はプレイヤーの現在位置
            _pos = (Vector2)PlayerControler.I.GetPlayerTransf.position;
            _distance = UnityEngine.Random.Range(40.0f, 50.0f);
          }
          // Indexes past one ring move 5 units farther out per whole multiple of _limit, using
          // integer division. Index 45 with limit 20 adds 45 / 20 * 5 = 10, giving a distance of
          // 30. The angle step _distributionRange is 360 / _limit degrees.
          if (_countIndex > _limit)
          {
            // 一周を超えたら距離を加算する
            _distance += _countIndex / _limit * 5;
          }
          // 半径
          float _distributionRange = 360.0f / _limit;
          // 角度を割る
          // ラジアンに変換
          float _rad = 0.0f;
          // テラ方向に生成したかどうか
          bool _isTowardsTerra = false;
          // ボヤージュだったら基本的に画面に入る座標
          if (_area == ENEMY_SPAWN_AREA.PlayerAroundModeVoyage)
          {
            // In towards-Terra mode, a coin flip places the enemy along the player-to-Terra
            // direction at _distance, scattered up to 5 units per axis. This path skips the ring
            // offset below.
            if (GameArchive.I.IsModeTowardsTerra && UnityEngine.Random.Range(0, 2) == 1)
            {
              _isTowardsTerra = true;
              Vector2 _playerPos = (Vector2)MainBinder.I.m_PlayerTransf.position;
              Vector2 _terraPos = (Vector2)MainBinder.I.m_TerraTranf.position;
              Vector2 _spawnPos = _terraPos - _playerPos;

              // X Yをランダムに散らせる
              Vector2 _randVec = new Vector2(UnityEngine.Random.Range(-5.0f, 5.0f), UnityEngine.Random.Range(-5.0f, 5.0f));

              // ベクトルは自ずと長めに更新される
              _spawnPos = _spawnPos.normalized * _distance + _randVec;

              _pos = _playerPos + _spawnPos;
            }
            else
            {
              // 移動方向に応じて変える
              Vector2 _velocity = PlayerControler.I.GetVelocity;
              // A stationary player falls back to the ring angle. A moving player gets the enemy
              // placed ahead along its velocity, and the break then leaves the switch, so no ring
              // offset is added.
              if (_velocity == Vector2.zero)
              {
                // 雑に右上に 少しバラけさせる
                _rad = 90 - _distributionRange * _countIndex * Mathf.Deg2Rad;
              }
              else
              {
                Vector2 _normal = _velocity.normalized;
                // X Yをランダムに散らせる
                Vector2 _randVec = new Vector2(UnityEngine.Random.Range(-5.0f, 5.0f), UnityEngine.Random.Range(-5.0f, 5.0f));
                _pos = (Vector2)PlayerControler.I.GetPlayerTransf.position + _normal * _distance + _randVec;
                break;
              }
            }
          }
          else
          {
            // The angle is 90 minus the slot's step (_distributionRange * _countIndex degrees,
            // converted to radians), and Cos and Sin below take it as radians. With limit 20 and
            // index 3 this gives 90 - 0.942 = 89.058.
            _rad = 90 - _distributionRange * _countIndex * Mathf.Deg2Rad;
          }

          // The ring offset is added to whatever centre _pos holds at this point: the target, the
          // origin or the player.
          if (!_isTowardsTerra)
          {
            // 反対側から生成する
            _pos.x += _distance * Mathf.Cos(_rad);
            _pos.y += _distance * Mathf.Sin(_rad);
          }
          break;
        }
    }
    InstanceEnemy(_no, _pos, _fromBattleEnemyButton);
  }

  /// <summary>
  /// プレイヤーが付近にいるかチェックする
  /// </summary>
  /// <param name="_pos">トランスフォーム</param>
  /// <returns></returns>
  private bool CheckNear(Vector2 _pos)
  {
    // Returns true when the point is strictly closer than m_NearDistance to MainBinder's player
    // transform. Free and LoopBox4 use it to re-roll positions.
    bool _result = false;
    float _distance = Vector2.Distance(_pos, (Vector2)MainBinder.I.m_PlayerTransf.position);
    if (_distance < m_NearDistance)
    {
      _result = true;
    }
    return _result;
  }

  /// <summary>
  /// 敵を生成する
  /// </summary>
  /// <param name="_enemyNo">敵No</param>
  /// <param name="_pos">座標</param>
  public GameObject InstanceEnemy(EnemyNo _enemyNo, Vector2 _pos, bool _isFromEnemyButton = false)
  {
    // 敵No
    int _no = (int)_enemyNo;
    // The pool index is clamped to the range 1 through the last element, so 0 and out-of-range
    // numbers use an edge pool. The effect, mutation and boss checks still read the unclamped
    // _enemyNo.
    _no = Mathf.Clamp(_no, 1, (m_EnemyData.Length - 1));

    // リスポンエフェクト
    if (EnemyNo.ZakoFighter != _enemyNo)
    {
      // ZakoFighter spawns play no spawn effect; other types use the button variant when
      // _isFromEnemyButton is set.
      if (_isFromEnemyButton)
      {
        EffectMgr.I.PlayEffect(MAIN_EFFECT.SpawnEnemyFromButton, _pos);
      }
      else
      {
        EffectMgr.I.PlayEffect(MAIN_EFFECT.EnemySpawn, _pos);
      }
    }
    // m_Count is the ring cursor. The slot taken is the next one in order whether or not it is
    // still active, so an enemy that is still alive can be reused.
    GameObject _enemyObj = m_EnemyData[_no].m_PoolObjs[m_EnemyData[_no].m_Count];

    // 対戦での敵ボタン由来かどうか
    if (GameArchive.I.IsBattle)
    {
      // The button flag is written only in battle; outside battle the slot keeps whatever value it
      // last had.
      m_EnemyData[_no].m_EnemyParam[m_EnemyData[_no].m_Count].m_FromEnemyButton = _isFromEnemyButton;
    }

    // Deactivating before the move and reactivating afterwards makes Unity run OnDisable and
    // OnEnable on the slot, so a reused enemy is re-enabled at its new position.
    _enemyObj.SetActive(false);
    _enemyObj.transform.position = _pos;
    // Only mutation-capable types tick the countdown. When it has reached zero, this spawn is
    // flagged m_IsMutation and the countdown is re-rolled with EnemyInit's stage-based range;
    // otherwise it drops by one.
    if (CommonDefine.IsAbleToMutateEnemy(_enemyNo))
    {
      if (_NextMutateEnemy <= 0)
      {
        m_EnemyData[_no].m_EnemyParam[m_EnemyData[_no].m_Count].m_IsMutation = true;

        int _intervalMax = CommonDefine.APPEAR_MUTANT_ENEMY_INTERVAL_MAX;
        _intervalMax = Mathf.Clamp(_intervalMax - MainManager.I.CurrentStageNo * 3, 250, CommonDefine.APPEAR_MUTANT_ENEMY_INTERVAL_MAX);

        _NextMutateEnemy = UnityEngine.Random.Range(80, _intervalMax);
      }
      else
      {
        _NextMutateEnemy--;
      }
    }
    _enemyObj.SetActive(true);
    // プールが超えたら0にする
    m_EnemyData[_no].m_Count++;
    // The cursor wraps to 0 at m_CanPoolNum; with 5 slots, the order is 0, 1, 2, 3, 4, 0.
    if (m_EnemyData[_no].m_Count >= m_EnemyData[_no].m_CanPoolNum)
    {
      m_EnemyData[_no].m_Count = 0;
    }

    // ボス生成
    if (!GameArchive.I.IsModeVoyage && CommonDefine.IsBoss(_enemyNo))
    {
      // Outside voyage mode, each boss spawn registers its EnemyCommonParam in MainManager's
      // m_BossParams.
      EnemyCommonParam _bossParam = _enemyObj.GetComponent<EnemyCommonParam>();
      if (_bossParam)
      {
        MainManager.I.m_BossParams.Add(_bossParam);
      }
    }

    return _enemyObj;
  }

  /// <summary>
  /// チェンジからすべての敵を消す
  /// </summary>
  public void DisableAllEnemy()
  {
    // Hides the active children of m_EnemyParent only; elite types parented under
    // m_EliteEnemyParent are left as they are, and the pool cursors are not reset.
    foreach (Transform _child in m_EnemyParent)
    {
      if (_child.gameObject.activeSelf)
      {
        _child.gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// エリート敵のリセット
  /// </summary>
  public void ResetAliveEliteEnemy()
  {
    // Walks only the objects recorded by SpawnRandomElite, and calls ResetPos on those that are
    // still active and carry AiEliteEnemy.
    for (int _i = 0; _i < m_EliteObjList.Count; _i++)
    {
      if (m_EliteObjList[_i].activeSelf)
      {
        AiEliteEnemy _enemy = m_EliteObjList[_i].GetComponent<AiEliteEnemy>();
        if (_enemy != null)
        {
          _enemy.ResetPos();
        }
      }
    }
  }

  /// <summary>
  /// エリートをランダム生成
  /// </summary>
  public void SpawnRandomElite()
  {
    // The elite type comes from CommonDefine and the position from StageMgr. The returned pooled
    // object is remembered for ResetAliveEliteEnemy.
    EnemyNo _nextNo = CommonDefine.GetRandomElite();
    GameObject _eliteObj = InstanceEnemy(_nextNo, StageMgr.I.GetRandomStagePos, false);
    m_EliteObjList.Add(_eliteObj);
  }

  /// <summary>
  /// 対戦用。敵の次のプールIndexを取得する
  /// </summary>
  /// <param name="_no">敵No</param>
  /// <returns></returns>
  public int GetNextIndex(EnemyNo _no)
  {
    // GetNextIndex and SetNextIndex read and write the ring cursor that InstanceEnemy uses,
    // indexed by the raw EnemyNo without InstanceEnemy's clamp.
    return m_EnemyData[(int)_no].m_Count;
  }

  /// <summary>
  /// 対戦用。敵の次のプールIndexを設定する
  /// </summary>
  /// <param name="_no">敵No</param>
  public void SetNextIndex(EnemyNo _no, int _count)
  {
    m_EnemyData[(int)_no].m_Count = _count;
  }

  /// <summary>
  /// 対戦用。全敵の次のプールIndexを取得する
  /// </summary>
  /// <returns></returns>
  public int[] GetEnemyNextIndex()
  {
    // Snapshots every pool cursor, element i for m_EnemyData[i], in the shape
    // SetEnemyNextIndexToEnemyCount accepts.
    int[] _next = new int[m_EnemyData.Length];

    for (int _i = 0; _i < m_EnemyData.Length; _i++)
    {
      _next[_i] = m_EnemyData[_i].m_Count;
    }

    return _next;
  }

  /// <summary>
  /// 対戦用。ランダムなコーナー座標を取得する
  /// </summary>
  /// <returns></returns>
  public Vector2 GetRandomCornerPos()
  {
    Vector2 _vec = Vector2.zero;

    ENEMY_SPAWN_AREA _spawnArea = ENEMY_SPAWN_AREA.Free;
    // Uses the same one-in-four corner choice and corner coordinates as SpawnEnemy's RandomCorner,
    // but returns the point without spawning anything.
    switch (UnityEngine.Random.Range(0, 4))
    {
      default:
      case 0:
        {
          _spawnArea = ENEMY_SPAWN_AREA.UpLeft;
          break;
        }
      case 1:
        {
          _spawnArea = ENEMY_SPAWN_AREA.UpRight;
          break;
        }
      case 2:
        {
          _spawnArea = ENEMY_SPAWN_AREA.BottomLeft;
          break;
        }
      case 3:
        {
          _spawnArea = ENEMY_SPAWN_AREA.BottomRight;
          break;
        }
    }

    switch (_spawnArea)
    {
      case ENEMY_SPAWN_AREA.UpLeft:
        {
          _vec.x = StageMgr.I.StageMinPos.x;
          _vec.y = StageMgr.I.StageMaxPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.UpRight:
        {
          _vec.x = StageMgr.I.StageMaxPos.x;
          _vec.y = StageMgr.I.StageMaxPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.BottomLeft:
        {
          _vec.x = StageMgr.I.StageMinPos.x;
          _vec.y = StageMgr.I.StageMinPos.y;
          break;
        }
      case ENEMY_SPAWN_AREA.BottomRight:
        {
          _vec.x = StageMgr.I.StageMaxPos.x;
          _vec.y = StageMgr.I.StageMinPos.y;
          break;
        }
    }

    return _vec;
  }
  public void SetEnemyNextIndexToEnemyCount(int[] _next)
  {
    for (int _i = 0; _i < m_EnemyData.Length; _i++)
    {
      // Restores cursors from a snapshot; a shorter array leaves the remaining pools untouched,
      // and extra entries are ignored.
      if (_i >= _next.Length)
      {
        break;
      }
      m_EnemyData[_i].m_Count = _next[_i];
    }
  }

  /// <summary>
  /// 他プレイヤーが撃破した敵の死亡
  /// </summary>
  /// <param name="_enemyNo">敵No</param>
  /// <param name="_index">Index</param>
  public void RcvEnemyDeathFromOther(int _enemyNo, int _index)
  {
    // Both receivers drop enemy numbers or slot indexes at or above the pool sizes. They act only
    // when that slot's object is active, so a message for an inactive slot does nothing.
    if (_enemyNo >= m_EnemyData.Length)
    {
      return;
    }
    if (_index >= m_EnemyData[_enemyNo].m_EnemyParam.Length)
    {
      return;
    }
    if (m_EnemyData[_enemyNo].m_PoolObjs[_index].activeSelf)
    {
      m_EnemyData[_enemyNo].m_EnemyParam[_index].DeadFromCoopOther();
    }
  }

  /// <summary>
  /// 他プレイヤーがボスにダメージを与えた
  /// </summary>
  /// <param name="_enemyNo">敵No</param>
  /// <param name="_index">Index</param>
  public void RcvBossDamage(int _enemyNo, int _index)
  {
    if (_enemyNo >= m_EnemyData.Length)
    {
      return;
    }
    if (_index >= m_EnemyData[_enemyNo].m_EnemyParam.Length)
    {
      return;
    }
    if (m_EnemyData[_enemyNo].m_PoolObjs[_index].activeSelf)
    {
      // Applies a fixed 10000 through the slot's Damage method.
      m_EnemyData[_enemyNo].m_EnemyParam[_index].Damage(10000);
    }
  }

  /// <summary>
  /// スポーンリズム用現在Index
  /// </summary>
  public int MoveRhythm { get { return m_CurrentRhythm; } }
}
