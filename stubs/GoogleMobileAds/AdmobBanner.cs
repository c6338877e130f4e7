// Stand-in for the game's banner ad over Google Mobile Ads: keeps whether the banner is shown.
using UnityEngine;

public class AdmobBanner : MonoBehaviour
{
    public static AdmobBanner I { get; private set; }

    public int m_TryLoadCount;

    // Stand-in only: whether a banner is on screen.
    public bool IsShown { get; private set; }

    void Awake()
    {
        I = this;
    }

    public void RequestAndLoadBanner()
    {
        Debug.Log("AdmobBanner: banner shown");
        IsShown = true;
    }

    public void DestroyBanner()
    {
        Debug.Log("AdmobBanner: banner removed");
        IsShown = false;
    }
}
