/*
 * Hides the trail for half a second after each enable so it draws no streak from its old position,
 * then restores the trail time cached on the first enable.
 */
using UnityEngine;
using DG.Tweening;

public class TrailResetter : MonoBehaviour
{
    TrailRenderer m_Trail;
    float m_BaseSize;

    void OnEnable()
    {
        if (!m_Trail)
        {
            m_Trail = GetComponent<TrailRenderer>();
            m_BaseSize = m_Trail.time;
        }

        m_Trail.time = 0.0f;
        m_Trail.enabled = false;

        // This delay runs on scaled time, so it stalls while timeScale is 0.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            m_Trail.enabled = true;
            m_Trail.time = m_BaseSize;
        }).SetUpdate(false);
    }

    void OnDisable()
    {
        m_Trail.time = 0.0f;
    }
}
