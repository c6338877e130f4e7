/*
 * Pulses a ring transform's scale with the sound visualizer level on frames when the enemy may
 * move.
 */
using UnityEngine;

public class AiRotater : MonoBehaviour
{
    [SerializeField] private Transform          m_RythmTransf;
                     private EnemyCommonParam   m_Param;

    [SerializeField] private	float   m_BaseRythmSize = 1;
    [SerializeField] private	float   m_AddRate = 1;

    //---------------------------------------------------☆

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
        float ringRythmScale = 1f + SoundMgr.I.VisiualizeSize * m_AddRate;

        // Only an upper cap applies. With m_AddRate 1, a level of 0.2 gives 1.2, while 0.5 gives
        // 1.5 and is cut to 1.3, before multiplying by the base size.
        if(ringRythmScale > 1.3f)
        {
            ringRythmScale = 1.3f;
        }

        //曲のリズムに合わせてリングの大きさなどを変える
        m_RythmTransf.localScale = Vector3.one * ringRythmScale * m_BaseRythmSize;
    }
}
