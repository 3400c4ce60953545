// Stand-in for the AppsFlyer SDK: trackRichEvent prints with "[analytics]" and records the event.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    /// <summary>Every event tracked, in order: "name key=value,..." (host/tests may read it).</summary>
    public static readonly List<string> Asked = new List<string>();

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string what = eventName + " " + string.Join(",", (eventValues ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value));
        Asked.Add(what);
        Console.WriteLine("[analytics] appsflyer " + what);
    }
}
