/*
 * Initializes the ads service with the Android id in Start. ShowAd then checks the placement: it
 * either reports failure at once through onFailed and returns NOT_VAILABLE, or shows the ad and
 * returns SHOWING, leaving the outcome to OnResult.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video ads; the result of a shown ad goes to onFinished, onSkipped or onFailed.
/// </summary>
public class VideoAds : Game.Singleton<VideoAds>
{
    [SerializeField]
    protected AdsId m_AdsId;
    [SerializeField]
    protected string m_PlacementId = "rewardedVideo";
    [SerializeField]
    protected bool m_TestMode;

    public Action onFailed;
    public Action onFinished;
    public Action onSkipped;

    void Start()
    {
        Advertisement.Initialize(m_AdsId.androidId, m_TestMode);
    }

    public StateAd ShowAd()
    {
        if (!Advertisement.IsReady(m_PlacementId))
        {
            onFailed?.Invoke();
            return StateAd.NOT_VAILABLE;
        }
        // The result arrives later through OnResult, which picks the matching callback and skips a
        // null one.
        Advertisement.Show(m_PlacementId, new ShowOptions { resultCallback = OnResult });
        return StateAd.SHOWING;
    }

    void OnResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                onFinished?.Invoke();
                break;
            case ShowResult.Skipped:
                onSkipped?.Invoke();
                break;
            case ShowResult.Failed:
                onFailed?.Invoke();
                break;
        }
    }
}
