namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>Event arguments passed when an ad fails to load</summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>Gets the error message of the event.</summary>
        /// <returns>The error message.</returns>
        public string Message { get; set; }
    }
}
