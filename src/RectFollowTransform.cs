/*
 * Each LateUpdate, while following is on and a target transform is set, this places a UI rect over
 * a world object by converting the object's position through the world camera, the UI camera and
 * the canvas. When a Rigidbody2D is assigned, its position is used instead of the transform's. The
 * result can then be clamped on each axis to a min and max anchor range.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectFollowTransform : SelnobexMonoBehaviour
{
    [SerializeField]
    RectTransform m_MyRect;
    public Transform m_TargetTransform;
    [SerializeField]
    Rigidbody2D m_TargeRigid;
    public bool m_Follow;

    [SerializeField]
    Camera m_worldCamera;
    [SerializeField]
    Camera m_UiCamera;
    [SerializeField]
    RectTransform m_Canves;

    [SerializeField]
    bool m_AdjustInCamera;
    [SerializeField]
    Vector2 m_MinAnchorPos = Vector2.zero;
    [SerializeField]
    Vector2 m_MaxAnchorPos = Vector2.zero;

    /// <summary>
    /// An assigned Rigidbody2D takes priority over the transform. The Vector3 returned is cut to a
    /// Vector2 when it is stored as anchoredPosition.
    /// </summary>
    public Vector3 CheckInUiPos()
    {
        if (!m_TargeRigid)
        {
            return ConvertTransfToCameraRect(m_TargetTransform.position, m_worldCamera, m_UiCamera, m_Canves);
        }
        else
        {
            return ConvertTransfToCameraRect(m_TargeRigid.position, m_worldCamera, m_UiCamera, m_Canves);
        }
    }
    public void SetTarget(Transform _target)
    {
        m_TargetTransform = _target;
    }

    void LateUpdate()
    {

        // The target transform must be non-null even when the rigidbody supplies the position, or
        // nothing moves.
        if (m_TargetTransform != null && m_Follow)
        {
            m_MyRect.anchoredPosition = CheckInUiPos();
            if (m_AdjustInCamera)
            {
                // Each axis is clamped on its own. With min (-300,-100), max (300,200) and pos
                // (350,-50), the result is (300,-50). With both bounds left at zero, the rect is
                // pinned to (0,0).
                Vector2 MyPos = m_MyRect.anchoredPosition;
                if (MyPos.x > m_MaxAnchorPos.x)
                {
                    MyPos.x = m_MaxAnchorPos.x;
                }
                else if (MyPos.x < m_MinAnchorPos.x)
                {
                    MyPos.x = m_MinAnchorPos.x;
                }
                if (MyPos.y > m_MaxAnchorPos.y)
                {
                    MyPos.y = m_MaxAnchorPos.y;
                }
                else if (MyPos.y < m_MinAnchorPos.y)
                {
                    MyPos.y = m_MinAnchorPos.y;
                }
                m_MyRect.anchoredPosition = MyPos;
            }
        }
    }
}
