/*
 * Flashes a white Image that fades to transparent on unscaled time and is then disabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CommonFlash : MonoBehaviour
{
    public static CommonFlash I { get; private set; }

    [SerializeField]
    private Image m_FlashImage;

    void Awake()
    {
        if(I != null)
        {
            Destroy(this);
        }
        else
        {
            I = this;
        }

    }

    public void DoFlash(float _time = 0.3f)
    {
        m_FlashImage.color = Color.white;
        m_FlashImage.enabled = true;
        // Killing running tweens lets a new flash restart from full white instead of racing an
        // older fade.
        m_FlashImage.DOKill();
        m_FlashImage.DOFade(0.0f, _time).SetUpdate(true).OnComplete(() =>
        {
            m_FlashImage.enabled = false;
        });
    }

}
