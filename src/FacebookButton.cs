/*
 * Button that records the click in analytics by object name and then opens the studio's social
 * page.
 */
using UnityEngine;

public class FacebookButton : BaseAnimation
{
    private const string FB_URL = "https://www.facebook.com/JalbelorStudioGame/";

    protected override void Action()
    {
        UnityAnalytics.OnClickButton(gameObject.name);
        Application.OpenURL(FB_URL);
    }
}
