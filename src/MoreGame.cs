/*
 * Button that logs the click in analytics by object name and opens a store search listing the
 * publisher's games.
 */
using UnityEngine;

public class MoreGame : BaseAnimation
{
    private const string IOSLinkStore = "https://itunes.apple.com/us/app/geometry-rush-lite-dance-jump/id1421095717";
    const string AndroidLinkStore = "market://search?q=pub:Sample+Studio";

    protected override void Action()
    {
        UnityAnalytics.OnClickButton(gameObject.name);
        Application.OpenURL(AndroidLinkStore);
    }
}
