/*
 * Circles an enemy around a point 0.3 units below where it was enabled, in a direction picked at
 * random on each enable, and pulses a ring with the sound visualizer level.
 */
using UnityEngine;

public class AiZako : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
    [SerializeField] private Transform          m_RythmTransf;
                     private EnemyCommonParam   m_Param;

    [SerializeField]    private float   m_BaseRythmSize = 1;

    //---------------------------------------------------☆

    [SerializeField]    private	float   m_MoveSpeed = 1000;
                        private Vector3 m_BasePos   = Vector3.zero;
	                    private Vector3 m_axis = new Vector3(0.0f, 0.0f, 1f);

    //---------------

    void OnEnable()
    {
        // The centre is taken once per enable, so the orbit has radius 0.3 around a fixed point.
        m_BasePos = new Vector3(m_MyTransf.position.x, m_MyTransf.position.y - 0.3f);

        // ランダムで回転方向を変える
        if(Random.Range(0,2) == 0)
        {
            // Random.Range(0,2) returns 0 or 1, so each direction has an even chance; the sign of
            // the axis picks counter-clockwise or clockwise.
            m_axis = new Vector3(0.0f, 0.0f, 1f);
        }
        else
        {
            m_axis = new Vector3(0.0f, 0.0f, -1f);
        }
    }

    void Update()
    {
        if(m_Param == null)
        {
            m_Param = GetComponent<EnemyCommonParam>();
        }

        if(m_Param && !m_Param.m_CanMove)
        {
            return;
        }

        //もらったvolumeデータに対して反応するリズムの関数
        float ringRythmScale = 1f + SoundMgr.I.VisiualizeSize * 1.5f;

        // With the fixed gain of 1.5, any level of 0.2 or more reaches the 1.3 cap.
        if(ringRythmScale > 1.3f)
        {
            ringRythmScale = 1.3f;
        }

        //曲のリズムに合わせてリングの大きさなどを変える
        m_RythmTransf.localScale = Vector3.one * ringRythmScale * m_BaseRythmSize;

        // 自身の周りを回転
        m_MyTransf.RotateAround(m_BasePos, m_axis, m_MoveSpeed * SelnobexTime.GetWorldSpeed());
    }
}
