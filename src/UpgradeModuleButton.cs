/*
 * Fills an upgrade card button with the card's title and a detail text chosen by region.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeModuleButton : MonoBehaviour
{
	[SerializeField]
	private Text m_TitleText;

	/// <summary>
	/// Public so UiUpgradeModule can copy the final detail text into the player log.
	/// </summary>
	public Text m_DetailText;

	public void SetUpgrade(ModuleCard _cardData)
	{
		ModuleParam moduleParam = ModuleCardMaster.I.GetModuleParam(_cardData.ModuleCardTypeNo);
		m_TitleText.text = CommonDefine.GetModuleCardName(_cardData.ModuleCardTypeNo, _cardData.WeaponNo);
		string detailText = string.Empty;
		detailText = ((!GameArchive.I.RegionIsJapan()) ? moduleParam.DetailTextEn : moduleParam.DetailTextJp);
		// #nn# becomes the card's effect value and #ww# becomes the weapon's name.
		detailText = detailText.Replace("#nn#", _cardData.ModuleCardEffectValue.ToString());
		detailText = detailText.Replace("#ww#", CommonDefine.GetWeaponName((WEAPON_TYPE)_cardData.WeaponNo));
		m_DetailText.text = detailText;
	}

	public void Selected()
	{
	}

	public void NoSelect()
	{
	}
}
