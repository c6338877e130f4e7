// Stand-in for the game's interstitial ad over Google Mobile Ads: the ad is closed at once.
using System;
using UnityEngine;

public class AdMobInterstitial : MonoBehaviour
{
    public static AdMobInterstitial I { get; private set; }

    void Awake()
    {
        I = this;
    }

    public void Show(Action onClosed)
    {
        Debug.Log("AdMobInterstitial: ad shown and closed");
        onClosed();
    }
}
