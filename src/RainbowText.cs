using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the hue of a Text on unscaled time.
/// </summary>
public class RainbowText : MonoBehaviour
{
    Text m_Text;

    [SerializeField]
    float m_Hue = 0.0f; // 色相
    [SerializeField]
    float m_HueSpeed = 2.0f;
    [SerializeField]
    float m_Svalue = 1.0f;
    public float m_Alpha = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        m_Text = GetComponent<Text>();
        // The text's starting alpha is kept through the hue cycle.
        m_Alpha = m_Text.color.a;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Text)
        {
            m_Hue += m_HueSpeed * SelnobexTime.GetUnscaledDeltaTime();
            if (m_Hue > 1.0f)
            {
                m_Hue -= 1.0f;
            }

            Color color = Color.HSVToRGB(m_Hue, m_Svalue, 1.0f);
            color.a = m_Alpha;
            m_Text.color = color;
        }
    }
}
