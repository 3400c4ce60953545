// Stand-in for the Google Analytics V3 plugin: LogEvent prints with "[analytics]". A plain
// object (no scene object needed), reached through the plugin's singleton field `instance`.
using System;

public class GoogleAnalyticsV3
{
    public static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

    GoogleAnalyticsV3() { }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string what = eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value;
        Console.WriteLine("[analytics] google " + what);
    }
}
