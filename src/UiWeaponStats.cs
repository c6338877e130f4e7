/*
 * Shows one marker per weapon slot and colors the free slots with the player color. The marker
 * pool grows to the slot maximum and never shrinks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiWeaponStats : MonoBehaviour
{
	[SerializeField]
	private GameObject m_SetImage;

	[SerializeField]
	private Transform m_ImageParent;

	private List<Image> m_SetImageList = new List<Image>();

	public void UpdateSetStats()
	{
		int equipWeaponMax = MainManager.I.EquipWeaponMax;
		int equipedWeaponNum = MainManager.I.EquipedWeaponNum;
		int freeSlotNum = equipWeaponMax - equipedWeaponNum;
		while (m_SetImageList.Count < equipWeaponMax)
		{
			m_SetImageList.Add(Object.Instantiate(m_SetImage, m_ImageParent, false).GetComponent<Image>());
		}
		for (int i = 0; i < m_SetImageList.Count; i++)
		{
			// The free slots come first. For example, with a maximum of 5 and 2 equipped, 3 are
			// free: markers 0–2 take the player color and markers 3–4 take the default color. Any
			// extra markers left from a larger maximum also get the default color.
			if (i < freeSlotNum)
			{
				m_SetImageList[i].color = StageMgr.I.PlayerColor;
			}
			else
			{
				m_SetImageList[i].color = CommonDefine.DefaultTextColor;
			}
		}
	}
}
