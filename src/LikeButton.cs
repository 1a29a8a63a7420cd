/*
 * Button that logs a like in analytics and opens this app's store page. Start builds that link
 * from the application identifier.
 */
using UnityEngine;

public class LikeButton : BaseAnimation
{
    private const string IOSLinkStore = "itms-apps://itunes.apple.com/app/id1421095717";
    private const string AndroidLinkStore = "market://details?id=";
    private string m_Link;

    public override void Start()
    {
        base.Start();
        m_Link = AndroidLinkStore + Application.identifier;
    }

    protected override void Action()
    {
        UnityAnalytics.LikeGame();
        Application.OpenURL(m_Link);
    }
}
