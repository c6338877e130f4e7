// Stand-in for the game's rewarded ad over Google Mobile Ads: always loaded; a shown ad finishes in the next frame.
using System;
using System.Collections;
using UnityEngine;

public class AdMobReward : MonoBehaviour
{
    public static AdMobReward I { get; private set; }

    Action m_EndRewardedHandler;

    void Awake()
    {
        I = this;
    }

    public bool CheckLoadAd()
    {
        Debug.Log("AdMobReward: ad loaded");
        return true;
    }

    public void SetEndRewardedHandler(Action handler)
    {
        m_EndRewardedHandler = handler;
    }

    public void Show(Action onRewarded, Action onFailed = null)
    {
        Debug.Log("AdMobReward: showing a rewarded ad");
        StartCoroutine(PlayAd(onRewarded));
    }

    // The ad is watched to the end: the reward, then the end handler.
    IEnumerator PlayAd(Action onRewarded)
    {
        yield return null;
        onRewarded();
        m_EndRewardedHandler();
    }
}
