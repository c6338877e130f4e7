/*
 * Orbits a decoy drone around the spot where it was enabled, in a randomly chosen direction. Each
 * Update turns it m_MoveSpeed times SelnobexTime.GetWorldSpeed() degrees about the z axis.
 */
using UnityEngine;

public class DroneDecoy : MonoBehaviour
{
    [SerializeField]
    private Transform       m_MyTransf;

    [SerializeField]
    private float           m_MoveSpeed = 5.0f;

    private Vector3         m_BasePos = Vector3.zero;

    private Vector3         m_axis = new Vector3(0, 0, 1);

    void OnEnable()
    {
        // 初期位置をセット
        m_BasePos = new Vector3(m_MyTransf.position.x, m_MyTransf.position.y);
        // The centre has z 0, and the drone starts 2 units above it, which sets the orbit radius.
        m_MyTransf.position = m_BasePos + new Vector3(0, 2.0f, 0);

        // 回転方向をランダムに決定
        if (Random.Range(0, 2) == 0)
        {
            m_axis = new Vector3(0, 0, 1);
        }
        else
        {
            m_axis = new Vector3(0, 0, -1);
        }
    }

    void Update()
    {
        m_MyTransf.RotateAround(m_BasePos, m_axis, m_MoveSpeed * SelnobexTime.GetWorldSpeed());
    }


}
