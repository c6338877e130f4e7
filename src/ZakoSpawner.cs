/*
 * Acts either as a spawner or as a chaser, depending on m_IsMama. A spawner spins its sprite in
 * place and creates a ZakoFighter at its position every 0.8 seconds, or every 0.6 seconds on the
 * hardest difficulty. A chaser moves straight toward the enemy target. Both pulse a ring with the
 * sound visualizer level.
 */
using System.Collections;
using UnityEngine;

public class ZakoSpawner : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
    [SerializeField] private Transform          m_SpriteTransf;
    [SerializeField] private Transform          m_RythmTransf;
                     private EnemyCommonParam   m_Param;

    [SerializeField]    private	bool            m_IsMama;
                        private Coroutine       m_ZakoSpawnCycle;

    [SerializeField]    private	float   m_BaseRythmSize = 1;

    //---------------------------------------------------☆

    [SerializeField]    private	float   m_MoveSpeed     = 5;
                        private float   m_SpawnInterval = 0.8f;

    void OnEnable()
    {
        if(!m_IsMama) return;

        m_SpawnInterval = 0.8f;

        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_SpawnInterval = 0.6f;

        // Stopping any stored cycle first keeps a re-enable from running two spawn loops.
        if(m_ZakoSpawnCycle != null)
        {
            StopCoroutine(m_ZakoSpawnCycle);
        }
        
        m_ZakoSpawnCycle = StartCoroutine(SpawnZakoFighter());
    }

    /// <summary>
    /// Spawning runs independently of Update, so it continues while m_CanMove is false.
    /// </summary>
    private IEnumerator SpawnZakoFighter()
    {
        while(true)
        {
            // The first fighter appears one full interval after enabling, and the interval is read
            // again on each loop.
            yield return new WaitForSeconds(m_SpawnInterval);

            EnemyMgr.I.InstanceEnemy(EnemyNo.ZakoFighter, m_MyTransf.position);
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

        if(ringRythmScale > 1.3f)
        {
            ringRythmScale = 1.3f;
        }

        //曲のリズムに合わせてリングの大きさなどを変える
        m_RythmTransf.localScale = Vector3.one * ringRythmScale * m_BaseRythmSize;

        if(m_IsMama)
        {
            m_SpriteTransf.Rotate(new Vector3(0, 0, 50 * SelnobexTime.GetWorldSpeed()));
            return;
        }

        Vector3 moveVect = (MainManager.I.EnemyTargetTransf.position - m_MyTransf.position).normalized;
        // Z is zeroed after normalizing, so a depth difference slightly slows the planar speed
        // rather than moving the object in z.
        moveVect.z = 0;
        m_MyTransf.position += moveVect * m_MoveSpeed * SelnobexTime.GetWorldSpeed();
    }
}
