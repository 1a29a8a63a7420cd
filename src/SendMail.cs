/*
 * A click logs to analytics, then opens a mail client with a prefilled address, subject and body.
 */
using UnityEngine;

public class SendMail : BaseAnimation
{
    [SerializeField] private string m_Email = "feedback@studio.example";
    [SerializeField] private string m_Subject = "Feedback";
    [SerializeField] private string m_Body = "Request some features: \n";

    public void SendEmail()
    {
        UnityAnalytics.OnClickButton(gameObject.name);
        string subject = MyEscapeURL(m_Subject);
        string body = MyEscapeURL(m_Body);
        Application.OpenURL("mailto:" + m_Email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', which mail clients show literally, so they become %20;
        // a typed '+' is already %2B. Example: "a b" becomes "a+b", then "a%20b".
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    protected override void Action()
    {
        base.Action();
        SendEmail();
    }
}
