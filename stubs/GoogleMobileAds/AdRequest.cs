// Stand-in for Google Mobile Ads' types that only its pieces in src/ name (GoogleMobileAds.Api): empty.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
