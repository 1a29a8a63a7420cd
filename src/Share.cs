/*
 * Start builds the app's store URL from its identifier. A click logs the share and passes that
 * URL, together with a message of prefix text, product name and hashtag, to the native share call.
 */
using UnityEngine;

public class Share : BaseAnimation
{
    [SerializeField] private string m_TagNameShare = " #geometryrush";
    [SerializeField] private string m_TextInfo = "DOWNLOAD GEOMETRY RUSH GAME: ";

    private string m_Url;

    public override void Start()
    {
        base.Start();
        m_Url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
    }

    protected override void Action()
    {
        UnityAnalytics.OnMainMenuShare();
        string info = m_TextInfo + Application.productName + m_TagNameShare;
        SocialConnector.SocialConnector.Share(info, m_Url);
    }
}
