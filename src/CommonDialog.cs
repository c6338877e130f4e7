/*
 * Shows queued messages one at a time in a panel that grows open vertically, stays for each
 * message's own time and shrinks shut, all on unscaled time so it also runs while time is paused.
 * AddText queues entries into m_Logs, and ViewLod shows the front entry; once the panel closes,
 * ViewLod removes that entry and calls itself for the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public struct DialogData
{
    public string m_Log;
    public float m_Time;

    public DialogData(string _log,float _time)
    {
        m_Log = _log;
        m_Time = _time;
    }
}

public class CommonDialog : MonoBehaviour
{
    public static CommonDialog I { get; private set; }

    [SerializeField]
    private Text m_dialogText;
    [SerializeField]
    private Transform m_PanelTransf;

    void Awake()
    {
        if (I != null)
        {
            // A second instance removes only this component, not its GameObject.
            Destroy(this);
        }
        else
        {
            I = this;
        }

    }

    /// <summary>
    /// The front entry stays in the list while it is on screen, so a non-empty list means a message
    /// is showing and the close chain will reach any new entry.
    /// </summary>
    private List<DialogData> m_Logs = new List<DialogData>();

    public void AddText(string _text,float _visibleTime = 3.0f)
    {
        // Text equal to any queued or showing message is dropped.
        for(int i = 0; i < m_Logs.Count; i ++)
        {
            if (m_Logs[i].m_Log == _text)
                return;
        }

        if(m_Logs.Count > 0)
        {
            m_Logs.Add(new DialogData(_text, _visibleTime));
            return;
        }
        m_Logs.Add(new DialogData(_text, _visibleTime));
        ViewLod();
    }

    void ViewLod()
    {
        m_dialogText.text = m_Logs[0].m_Log;
        m_PanelTransf.localScale = new Vector3(1.0f, 0, 1.0f);
        m_PanelTransf.DOScaleY(1.0f, 0.5f).SetUpdate(true);
        DOVirtual.DelayedCall(m_Logs[0].m_Time, () =>
        {
            m_PanelTransf.DOScaleY(0.0f, 0.5f).SetUpdate(true).OnComplete(()=> 
            { 
                m_Logs.RemoveAt(0);
                if (m_Logs.Count > 0)
                {
                    ViewLod();
                }
            });

        }, true);
    }
}
