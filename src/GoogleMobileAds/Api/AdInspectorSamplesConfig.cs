/*
 * Ad-targeting gender codes fixed at 0 to 2, plus a native ad type enum.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }

    public enum NativeAdType
    {
        CustomTemplate
    }
}
