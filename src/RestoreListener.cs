/*
 * Records the no-ads and double-cash purchases as PlayerPrefs flags set to 1.
 */
using UnityEngine;

public class RestoreListener : MonoBehaviour
{
    void Start()
    {
    }

    public void RecievePurchaseNoAds()
    {
		PlayerPrefs.SetInt("NO_ADS",1);
    }

    public void RecievePurchaseDoubleCash()
    {
		PlayerPrefs.SetInt("DOUBLE_CASH",1);
    }
}
