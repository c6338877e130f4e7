/*
 * A card button that is filled in with a card type and value, spins once, and accepts a press only
 * after the spin ends. The press hides the card and passes its type and value to
 * BuffMgr.UseActiveCard. SetButton sets the name, value and rarity color and re-arms the card.
 * PushButton consumes it, so each SetButton allows at most one use.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アクティブカードのボタンスクリプト
/// </summary>
public class ActiveCardButton : MonoBehaviour
{

    [SerializeField]
    CanvasGroup m_CanvasG;

    [SerializeField]
    private Text m_NameText;

    [SerializeField]
    private Text m_ValueText;

    [SerializeField]
    private Transform m_Transf;

    public MODULE_CARD_EFFECT m_Type;
    private int m_Value = 1;
    public bool m_Used;
    bool m_CanUse;


    /// <summary>
    /// ボタンの設定
    /// </summary>
    /// <param name="_type">タイプ</param>
    /// <param name="_weaponNo">兵器番号</param>
    /// <param name="_value">値</param>
    public void SetButton(int _type, int _weaponNo, int _value)
    {
        m_Type = (MODULE_CARD_EFFECT)_type;

        m_Value = _value;
        m_NameText.text = CommonDefine.GetModuleCardName(_type, _weaponNo);

        m_ValueText.text = _value.ToString();

        // A value of 0 is shown as a dash instead of a number.
        if (m_Value == 0)
            m_ValueText.text = "-";
        else
            m_ValueText.text = _value.ToString();

        var image = GetComponent<Image>();
        if (image != null)
        {
            image.color = GameArchive.I.GetRareColor(_type);
        }

        m_CanvasG.alpha = 1;
        m_Used = false;

        if (m_Transf == null)
            m_Transf = transform;

        m_Transf.localRotation = Quaternion.identity;
        // SetUpdate(true) lets the half-second spin run regardless of Time.timeScale; presses made
        // before it completes are refused.
        m_Transf.DOLocalRotate(new Vector3(0, 360, 0), 0.5f, RotateMode.FastBeyond360).SetUpdate(true).OnComplete(() =>
        {
            // もし、使用していないときはアクティブカード使用可能に
            m_CanUse = true;
        });

    }

    /// <summary>
    /// ボタンを押したとき
    /// </summary>
    public void PushButton()
    {
        // A refused press only plays the no-action sound; the card stays visible and unused.
        if (MainFlow.I.IsGaming == false || m_CanUse == false || MainFlow.I.IsGuestMissing == true)
        {
            SoundMgr.I.PlaySe(SeType.Button_NoAct);
            return;
        }
        m_Used = true;

        m_CanvasG.alpha = 0;
        m_CanUse = false;

        BuffMgr.I.UseActiveCard(m_Type, m_Value);
    }

    /// <summary>
    /// ボタンを復帰
    /// </summary>
    public void ActivateButton()
    {
    }

}
