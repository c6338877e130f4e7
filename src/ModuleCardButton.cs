/*
 * One entry in the module card list. SetModuleCard copies a ModuleCard into its texts, badges and
 * rarity background, and a press hands this button back to UiModuleCard.I.PushModuleCard.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleCardButton : MonoBehaviour
{
    public  ModuleCard  m_ModuleCard;

    [SerializeField]private Text     m_CardName;
    [SerializeField]private Text     m_EffectValueText;
    [SerializeField]private Image   m_EquiSign;

    [SerializeField]private GameObject   m_NewObj;
    [SerializeField]private GameObject   m_OnlyOneSIgnObj;


    public void SetModuleCard( ModuleCard _data )
    {
        m_ModuleCard = _data;
        m_CardName.text = CommonDefine.GetModuleCardName( m_ModuleCard.ModuleCardTypeNo, m_ModuleCard.WeaponNo);

        // A zero effect value is shown as "-" instead of 0.
        if( _data.ModuleCardEffectValue == 0 )
        {
            m_EffectValueText.text = "-";
        }
        else
        {
            m_EffectValueText.text = _data.ModuleCardEffectValue.ToString();
        }

        if ( _data.IsNew )
        {
            SetNewObj( true );
        }
        else
        {
            SetNewObj( false );
        }

        ModuleParam param =  ModuleCardMaster.I.GetModuleParam( _data.ModuleCardTypeNo );
        // The only-one sign follows the card type's m_IsAbleToEquipOnlyOne flag from
        // ModuleCardMaster.
        m_OnlyOneSIgnObj.SetActive( param.m_IsAbleToEquipOnlyOne );

        // The background Image must sit on this same GameObject; its color comes from the card
        // type number.
        Image   image  = GetComponent< Image >();
        image.color = GameArchive.I.GetRareColor( _data.ModuleCardTypeNo );
    }

    public void SetNewObj( bool _isNew )
    {
        if ( _isNew )
        {
            m_NewObj.SetActive( true );
        }
        else
        {
            m_NewObj.SetActive( false );
        }
    }

    public void PushCardButton()
    {
        UiModuleCard.I.PushModuleCard( this );
    }

    public void SetEquipSign( bool _equip )
    {
        // Shows or hides the equip mark by enabling its Image, leaving its GameObject active.
        m_EquiSign.enabled = _equip;
    }
}
