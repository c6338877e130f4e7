using UnityEngine;

/// <summary>
/// Moves this object toward m_TargetTransf on x and y while m_IsFollow; z stays. Each frame it
/// closes the gap by m_DelayFollowRate times the world speed step, so it lags behind a moving
/// target and stops with game time. With m_LimitX / m_LimitY it stays between m_MinPos and
/// m_MaxPos on that axis.
/// </summary>
public class FollowPos : MonoBehaviour
{
    public Transform m_TargetTransf;
    public bool m_IsFollow = true;
    public float m_DelayFollowRate = 10f;
    public bool m_LimitX;
    public bool m_LimitY;
    public Vector2 m_MinPos;
    public Vector2 m_MaxPos;

    // After Update, so the target has already moved this frame.
    void LateUpdate()
    {
        if (!m_IsFollow)
        {
            return;
        }

        Vector3 pos = transform.position;
        Vector2 next = Vector2.Lerp(pos, m_TargetTransf.position, m_DelayFollowRate * SelnobexTime.GetWorldSpeed());
        if (m_LimitX)
        {
            next.x = Mathf.Clamp(next.x, m_MinPos.x, m_MaxPos.x);
        }
        if (m_LimitY)
        {
            next.y = Mathf.Clamp(next.y, m_MinPos.y, m_MaxPos.y);
        }
        transform.position = new Vector3(next.x, next.y, pos.z);
    }
}
