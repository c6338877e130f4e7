/*
 * Sets its Text once in Start to the Japanese or the other string, based on GameArchive's region
 * check, then removes this component. Without a Text, it only removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransrateText : MonoBehaviour
{
    Text m_ThisText;

    [SerializeField]
    [Multiline]
    string m_JapaneseText = string.Empty;
    [SerializeField]
    [Multiline]
    string m_OtherText = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        m_ThisText = GetComponent<Text>();
        if(m_ThisText)
        {
            if (GameArchive.I.RegionIsJapan())
            {
                m_ThisText.text = m_JapaneseText;
            }
            else
            {
                m_ThisText.text = m_OtherText;
            }
        }

        Destroy(this);
    }
}
