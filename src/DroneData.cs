using UnityEngine;
using DG.Tweening;

/// <summary>
/// ドローン　全種基本処理スクリプト
/// </summary>
public class DroneData : MonoBehaviour
{
    // 変数
    // ドローンの種類
    public DRONE_TYPE m_DroneType = new DRONE_TYPE();

    [SerializeField]
    private Transform m_Transf;

    // ドローンの寿命
    [SerializeField]
    private float m_DroneTimer = 10.0f;

    // ドローンのタイマーが動いているか
    private bool m_Count = false;

    /// <summary>
    /// ドローンタイマー処理
    /// </summary>
    public void StartDrone(float _rate)
    {
        // 修理ドローン以外の寿命補正をかける
        if (m_DroneType != DRONE_TYPE.Repair)
        {
            // The lifetime is scaled again on every call, so calling this twice on one drone
            // compounds the rate. Repair drones always keep their own lifetime.
            m_DroneTimer *= _rate;
        }

        // ドローンの処理開始
        MainManager.I.FuncDrone(this);

        // カウント開始
        m_Count = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts world-speed units per frame, not seconds, so a lifetime of 10 lasts 10 frames at
        // world speed 1.
        if (m_Count)
        {
            // カウント処理
            if (m_DroneTimer > 0.0f)
            {
                // 残り時間をワールド加速対応で減らしていく
                m_DroneTimer -= SelnobexTime.GetWorldSpeed();
                // タイマーが0以下になったら
                if (m_DroneTimer <= 0.0f )
                {
                    // ドローンを破壊する
                    m_Transf.DOScale(0.0f, 1.0f).OnComplete(() => { Destroy(gameObject); });
                }
            }
        }
    }

    /// <summary>
    /// ドローンが破壊された際、ドローン終了処理呼ぶ
    /// </summary>
    private void OnDestroy()
    {
        // Cleanup goes through OnDestroy, so removal by any path, not just timeout, reports the
        // drone's end.
        MainManager.I.FuncEndDrone(this);
    }
}
