using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// コープ時、アイコンを見なくても友達が何してるか分かるように
/// </summary>
public class CoopChatIcon : MonoBehaviour
{
    [SerializeField]
    private Image       m_ChatIconImage;

    [SerializeField]
    private Transform      m_ChatIconTransf;

    [SerializeField]
    private Sprite[]    m_ChatSpriteArray;

    private Tween       m_ChatTween;

    


    /// <summary>
    /// チャットアイコンを受信して表示
    /// </summary>
    /// <param name="_chatNo"></param>
    public void RcvChatIcon(int _chatNo)
    {
        // Indexes past the end fall back to icon 0. A negative index is not handled.
        if (_chatNo >= m_ChatSpriteArray.Length)
        {
            _chatNo = 0;
        }

        m_ChatIconTransf.localScale = Vector3.zero;
        m_ChatIconImage.sprite = m_ChatSpriteArray[_chatNo];

        // An earlier pop-in or shrink tween and the stored hold delay are killed, so only this
        // icon's timing runs.
        m_ChatIconTransf.DOKill();
        if (m_ChatTween != null)
        {
            m_ChatTween.Kill();
        }
        m_ChatIconTransf.DOScale(1.0f, 0.3f).OnComplete(() =>
        {
            m_ChatTween = DOVirtual.DelayedCall(2.0f, () =>
            {
                m_ChatIconTransf.DOScale(0.0f, 0.3f);
            });
        });

    }



}
