// Stand-in for SocialConnector (native share-sheet plugin, not available here): sharing prints
// `Share <text> <url>` instead of opening the device share sheet.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url) { UnityEngine.Debug.Log("Share " + text + " " + url); }
    }
}
