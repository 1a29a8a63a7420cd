using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Used as event args when an ad failed to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Error text from the ad network explaining why the load failed.
        /// </summary>
        public string Message { get; set; }
    }
}
