// Stand-in for Unity's uGUI and analytics (UnityEngine.UI, UnityEngine.Cloud.Analytics): the UI namespace the
// code imports, and the analytics service, which records each custom event and prints it.
using System.Collections.Generic;

namespace UnityEngine.UI
{
}

namespace UnityEngine.Cloud.Analytics
{
    public static class UnityAnalytics
    {
        /// <summary>Every custom event sent so far, in order.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Debug.Log("[analytics] " + customEventName + " " + string.Join(", ", eventData));
        }
    }
}
