using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// スプライト2Dを常に更新して再ソートするスクリプト
/// </summary>
public class UpdateSort2D : MonoBehaviour
{
    /// <summary>
    /// If both are assigned, the SortingGroup wins.
    /// </summary>
    [SerializeField]
    [Header("GroupかRenderどちらか")]
    SortingGroup m_SortGroup;
    [SerializeField]
    Renderer m_Renderer;
    Transform m_Transf;

    /// <summary>
    /// With a factor of 100 and a base of 10000, y = 2 gives order 9800 and y = -1 gives 10100, so
    /// objects lower on screen draw on top.
    /// </summary>
    private float SORT_RATE = 100; // 奥行きのソート係数
    private int ORDER_MIN = 10000;  // ソートオーダーの下限開始値

    // Start is called before the first frame update
    void Start()
    {
        // 強制的に取得
        m_Transf = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Transf)
        {
            // ２Dの描画順管理
            if (m_SortGroup)
            {
                // The int cast truncates, so positions within 0.01 in y can share the same order.
                m_SortGroup.sortingOrder = (int)(-m_Transf.position.y * SORT_RATE + ORDER_MIN);
            }
            else if(m_Renderer)
            {
                m_Renderer.sortingOrder = (int)(-m_Transf.position.y * SORT_RATE + ORDER_MIN);
            }
        }
    }
}
