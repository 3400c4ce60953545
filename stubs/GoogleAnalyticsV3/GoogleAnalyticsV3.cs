// Stand-in for the Google Analytics V3 plugin: LogEvent prints with "[analytics]" and records. A plain
// object (no scene object needed), reached through the plugin's singleton field `instance`.
using System;
using System.Collections.Generic;

public class GoogleAnalyticsV3
{
    public static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

    /// <summary>Every event logged, in order (host/tests may read it).</summary>
    public static readonly List<string> Asked = new List<string>();

    GoogleAnalyticsV3() { }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string what = eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value;
        Asked.Add(what);
        Console.WriteLine("[analytics] google " + what);
    }
}
