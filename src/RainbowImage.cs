/*
 * Cycles an Image's colour, or a SpriteRenderer's if there is no Image, through the whole hue
 * range at fixed saturation and full brightness. Without either component, it removes itself in
 * Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RainbowImage : MonoBehaviour
{
    Image m_Image;
    SpriteRenderer m_SpriteR;

    [SerializeField]
    float m_Hue = 0.0f; // 色相
    [SerializeField]
    float m_HueSpeed = 2.0f;
    [SerializeField]
    float m_Svalue = 0.7f;

    // Start is called before the first frame update
    void Start()
    {
        m_Image = GetComponent<Image>();
        if (m_Image == null)
        {
            m_SpriteR = GetComponent<SpriteRenderer>();
            if (m_SpriteR == null)
                Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Hue grows by m_HueSpeed per unscaled second and wraps past 1, so a speed of 2 gives a
        // full cycle in 0.5 seconds.
        m_Hue += m_HueSpeed * SelnobexTime.GetUnscaledDeltaTime();
        if (m_Hue > 1.0f)
        {
            m_Hue -= 1.0f;
        }

        if (m_Image != null)
        {
            m_Image.color = Color.HSVToRGB(m_Hue, m_Svalue, 1.0f);
        }
        else if (m_SpriteR != null)
        {
            m_SpriteR.color = Color.HSVToRGB(m_Hue, m_Svalue, 1.0f);
        }
    }
}
