using UnityEngine;

/// <summary>
/// uvをちょっとずつ回し続けるスクリプト
/// </summary>
public class UvScroller : MonoBehaviour
{
	/// <summary>
	/// UVスクロールを適用するRendererの配列
	/// </summary>
	[SerializeField]
	private Renderer[] m_UvScrollRenderers;

	/// <summary>
	/// スクロールベクトル
	/// </summary>
	[SerializeField]
	private Vector2 m_ScrollVect = Vector2.zero;

	// Update is called once per frame
	void Update()
	{
		foreach (Renderer uvRenderer in m_UvScrollRenderers)
		{
			// Reading .material creates a per-renderer material instance, so this offset does not
			// change other objects that share the asset.
			Vector2 uvOffset = uvRenderer.material.GetTextureOffset("_MainTex");
			// Offset grows at m_ScrollVect UV units per second on scaled time, so scrolling stops
			// while paused.
			uvOffset += m_ScrollVect * Time.deltaTime;

			// renderer の material に対して、テクスチャの位置をオフセットさせる
			uvRenderer.material.SetTextureOffset("_MainTex", uvOffset);
		}
	}
}
