/*
 * Marks a grid slot with its indices and a collider whose enabled state shows whether the slot can
 * still take a weapon.
 */
using UnityEngine;
/// <summary>
/// 武器設置場のギミック
/// </summary>
public class WeaponSetter : MonoBehaviour {
	[SerializeField]
	private Collider2D m_Coll;

	public int m_IndexX;
	public int m_IndexY;

	/// <summary>
	/// Takes y before x.
	/// </summary>
	public void SetIndex( int _y, int _x){
		m_IndexX = _x;
		m_IndexY = _y;
	}

	public void SetColl( bool _act){
		m_Coll.enabled = _act;
	}

	public bool GetCollActive(){
		return m_Coll.enabled;
	}
}
