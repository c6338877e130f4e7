/*
 * Sets a wall's HP at start from its durability times the stage enemy HP rate, raised 1.5 times in
 * multiplayer co-op.
 */
using UnityEngine;

public class StageObj : MonoBehaviour
{
	public WALL_DURABILITY	m_Durability;
	public bool				m_IsAsteroid;
	public int				m_Hp = 300;

	void Start()
	{
		m_Hp = (int)( CommonDefine.GetWallDurability( m_Durability ) * StageMgr.I.EnemyHpRate );

		if( GameArchive.I.IsCoop && MultiCoopMgr.I.m_CurrentCoopState == CoopState.Multi )
		{
			m_Hp = (int)( m_Hp * 1.5f );
		}
	}
}
