/*
 * Each frame, pulls the rigidbody toward the follow transform at ten times the remaining gap.
 */
using UnityEngine;

public class SpikeBaseRigid : MonoBehaviour
{
	[SerializeField]
	private Rigidbody2D m_Rigid;

	[SerializeField]
	private Transform m_FollowTrans;

	private void Update()
	{
		Vector2 gap = (Vector2)m_FollowTrans.position - m_Rigid.position;
		m_Rigid.velocity = gap * 10f;
	}
}
