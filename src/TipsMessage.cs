/*
 * Shows a tip balloon over a randomly chosen dock character again and again, for as long as this
 * component runs. One coroutine waits, picks a tip from MasterData and a target transform from
 * DockFlow, then starts a DOTween chain that grows the balloon, holds it and shrinks it. The first
 * tip appears after 3 to 5 seconds and later ones after 15 to 19 seconds. Each balloon is on
 * screen for about 7 seconds, so one finishes before the next appears.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsMessage : MonoBehaviour
{
    [SerializeField]
    private Text m_LogText;

    [SerializeField]
    private GameObject m_MessageObj;

    [SerializeField]
    private RectFollowTransform m_Follow;

    [SerializeField]
    private ContentSizeFitter m_ContentSizeFilter;

    /// <summary>
    /// Seconds before the next balloon; it is first set in Start and then re-rolled after every
    /// wait.
    /// </summary>
    private float m_MessageInterval = 5.0f;
    /// <summary>
    /// How long the balloon stays at full size between its 0.5 second grow and its 0.5 second
    /// shrink.
    /// </summary>
    private float m_MessageViewTime = 6.0f;
    // Use this for initialization
    void Start()
    {
        // The int overload of Random.Range excludes its maximum, so this gives 3, 4 or 5 seconds.
        m_MessageInterval = Random.Range(3, 6);

        StartCoroutine(VisibleMessage());
        m_ContentSizeFilter.enabled = false;
    }

    /// <summary>
    /// Loops forever and is stopped only when the coroutine ends with its object; WaitForSeconds
    /// follows scaled time.
    /// </summary>
    private IEnumerator VisibleMessage()
    {
        while (true)
        {
            yield return new WaitForSeconds(m_MessageInterval);
            // Again the maximum is excluded, so later gaps are 15 to 19 whole seconds.
            m_MessageInterval = Random.Range(15, 20);

            // テキスト内容をランダムで変更
            m_LogText.text = MasterData.I.GetRandomTips();

            // Chooses a random character from DockFlow's list for RectFollowTransform to track.
            m_Follow.m_TargetTransform = DockFlow.I.m_DockHumanTransfList[Random.Range(0, DockFlow.I.m_DockHumanTransfList.Count)];

            m_MessageObj.SetActive(true);

            // バルーン表示
            m_MessageObj.transform.localScale = Vector3.one;
            // The fitter is enabled only while a balloon is shown, and toggling its object off and
            // on makes the layout system resize the balloon for the new text.
            m_ContentSizeFilter.enabled = true;
            m_ContentSizeFilter.gameObject.SetActive(false);
            m_ContentSizeFilter.gameObject.SetActive(true);
            // The scale is set to zero after the resize so that the tween below grows the balloon
            // from nothing.
            m_MessageObj.transform.localScale = Vector3.zero;

            // Grows over 0.5 seconds, waits 6 seconds, shrinks over 0.5 seconds, then hides the
            // balloon and turns the fitter off again.
            m_MessageObj.transform.DOScale(1f, 0.5f).OnComplete(() =>
              {
                  DOVirtual.DelayedCall(m_MessageViewTime, () =>
                  {
                      m_MessageObj.transform.DOScale(0f, 0.5f).OnComplete(() =>
                      {
                          m_MessageObj.SetActive(false);
                          m_ContentSizeFilter.enabled = false;
                      });
                  });
              });
        }
    }
}
