using UnityEngine;

/// <summary>
/// Places this UI element over a world-space target once, at Start. It does not follow the target
/// afterwards.
/// </summary>
public class TransformConvertoer : SelnobexMonoBehaviour
{
    // 対象となるTransform
    [SerializeField]
    private Transform m_TargetTransf;
    // ワールドカメラ
    [SerializeField]
    private Camera m_WorldCamera;
    // UIカメラ
    [SerializeField]
    private Camera m_UiCamera;
    // UiのCanvasRect
    [SerializeField]
    private RectTransform m_ThisCanvasRect;

    // Start is called before the first frame update
    void Start()
    {
        Vector2 nowPos = ConvertTransfToCameraRect(m_TargetTransf.position, m_WorldCamera, m_UiCamera, m_ThisCanvasRect);
        // Assigned as localPosition, so this object needs to be a direct child of
        // m_ThisCanvasRect.
        transform.localPosition = nowPos;
    }
}
