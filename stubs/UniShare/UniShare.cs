// Stand-in for the UniShare plugin (screenshot + the device's share sheet): no screen to capture and no
// share sheet, so the request is printed with "[share]" and recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniShare : MonoBehaviour
{
    /// <summary>Every share asked, in order (host/tests may read it).</summary>
    public static readonly List<string> Asked = new List<string>();

    public void TakeScreenshotAndShare()
    {
        Asked.Add("TakeScreenshotAndShare");
        Console.WriteLine("[share] screenshot and share");
    }
}
