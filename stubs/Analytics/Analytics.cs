// Stand-in for UnityEngine.Analytics (Unity Analytics service, not available here): a custom
// event is printed as `Analytics <name> key=value ...` instead of being sent.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var sb = new StringBuilder("Analytics ").Append(customEventName);
            if (eventData != null)
                foreach (var kv in eventData)
                    sb.Append(' ').Append(kv.Key).Append('=').Append(string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value));
            Debug.Log(sb.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
