using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows Time.timeScale on the attached Text and removes itself when no Text is present.
/// </summary>
public class TimeScaleCounter : MonoBehaviour
{
    Text m_CounterText;

    float m_preCount = 0.0f;

    // Start is called before the first frame update
    void Start()
    {
        m_CounterText = GetComponent<Text>();
        if (!m_CounterText)
        {
            Destroy(this);
            enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float nowCount = Time.timeScale;
        // Rewrites the text only when the value changes, which avoids building a new string every
        // frame.
        if (nowCount != m_preCount)
        {
            m_preCount = nowCount;
            m_CounterText.text = m_preCount.ToString();
        }
    }
}
