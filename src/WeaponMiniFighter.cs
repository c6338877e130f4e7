/*
 * Runs a mini fighter that is detached from its mount and follows it with a delay while copying
 * the player's rotation. The mount's enable and disable events show and hide the fighter, and
 * destroying the mount destroys the fighter too.
 */
using UnityEngine;

public class WeaponMiniFighter : MonoBehaviour
{
	[SerializeField]
	private GameObject m_MiniFighterObj;

	private Transform m_MiniFighterTransf;

	private FollowPos m_MiniFoloowPos;

	private Vector2 m_Pos = Vector2.zero;

	private void Start()
	{
		m_MiniFighterTransf = m_MiniFighterObj.transform;
		// Reparenting under the spike parent lets the fighter move on its own instead of with the
		// mount.
		m_MiniFighterTransf.parent = MainBinder.I.m_SpikeParentTranf;
		m_MiniFoloowPos = m_MiniFighterObj.GetComponent<FollowPos>();
		m_MiniFoloowPos.m_DelayFollowRate = MainManager.I.GetValue01(WEAPON_TYPE.MiniFighter);
		if (GameArchive.I.IsModeMain || GameArchive.I.IsModeZone)
		{
			// In main and zone modes the fighter stays inside the player's movement bounds.
			m_MiniFoloowPos.m_LimitX = true;
			m_MiniFoloowPos.m_LimitY = true;
			m_MiniFoloowPos.m_MinPos = StageMgr.I.PlayerMoveMinPos;
			m_MiniFoloowPos.m_MaxPos = StageMgr.I.PlayerMoveMaxPos;
		}
	}

	private void Update()
	{
		if (m_MiniFighterTransf != null)
		{
			m_MiniFighterTransf.rotation = PlayerControler.I.GetPlayerRotaTransf.rotation;
		}
	}

	private void OnDisable()
	{
		// The detached fighter hides with its mount; OnEnable brings it back.
		if (m_MiniFighterObj != null)
		{
			m_MiniFighterObj.SetActive(false);
		}
	}

	private void OnEnable()
	{
		// Uses the object's own transform because OnEnable runs before Start, when the cached
		// transform is not yet set.
		m_MiniFighterObj.transform.position = base.transform.position;
		m_MiniFighterObj.SetActive(true);
	}

	private void OnDestroy()
	{
		// The fighter is no longer a child of the mount, so it has to be destroyed explicitly.
		Object.Destroy(m_MiniFighterObj);
	}
}
