// Stand-in for the AppsFlyer SDK: trackRichEvent prints the event with "[analytics]".
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string what = eventName + " " + string.Join(",", (eventValues ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value));
        Console.WriteLine("[analytics] appsflyer " + what);
    }
}
