/*
 * Serializable structs group ad ids by Android and iOS, and an enum names the banner size choices.
 */
using UnityEngine;
using UnityEngine.Advertisements;

[System.Serializable]
public struct AdsId
{
    public string androidId;
    public string iosId;
}

[System.Serializable]
public struct AdsPack
{
    public string bannerId;
    public string interstitialId;
}

[System.Serializable]
public struct AdsFlatform
{
    /// <summary>
    /// Each platform holds its own banner and interstitial id pair.
    /// </summary>
    public AdsPack android;
    public AdsPack ios;
}

[System.Serializable]
public enum AdType
{
    Banner,
    IABBanner,
    Leaderboard,
    MediumRectangle,
    SmartBanner
}
