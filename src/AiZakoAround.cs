/*
 * Orbits an enemy around a point 2 units below its enable position, in a random direction, while
 * spinning its sprite about the same axis.
 */
using UnityEngine;

public class AiZakoAround : MonoBehaviour
{
    [SerializeField] private Transform          m_MyTransf;
    [SerializeField] private Transform          m_SpriteTransf;
                     private EnemyCommonParam   m_Param;

	    [SerializeField]    private	float   m_MoveSpeed = 5;
                            private Vector3 m_BasePos   = Vector3.zero;
	                        private Vector3 m_axis = new Vector3(0.0f, 0.0f, 1f);

    //---------------------------------------------------☆

    void Awake()
    {
        // Awake applies the boost once per instance, so re-enabling does not stack it.
        if(GameArchive.I.CurrentDifficulty == DIFFICULTY.HellsVoyager)
            m_MoveSpeed *= 1.3f;
    }

    void OnEnable()
    {
        // The object starts at the top of a circle of radius 2.
        m_BasePos = new Vector3(m_MyTransf.position.x, m_MyTransf.position.y - 2);

        // ランダムで回転方向を変える
        if(Random.Range(0,2) == 0)
        {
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

        // While the enemy is frozen, neither the orbit nor the sprite spin advances.
        if(m_Param && !m_Param.m_CanMove)
        {
           return;
        }

        // 自身の周りを回転
        m_MyTransf.RotateAround(m_BasePos, m_axis, m_MoveSpeed * SelnobexTime.GetWorldSpeed());

        // 自身を回転
        m_SpriteTransf.Rotate(m_axis * 360 * SelnobexTime.GetWorldSpeed());
    }
}
