// Stand-in for the UnbiasedTime plugin (a device clock that the player cannot set back): here it is the
// engine's one game clock, UnityEngine.EngineHost.Now.
using System;
using UnityEngine;

public class UnbiasedTime
{
    static readonly UnbiasedTime instance = new UnbiasedTime();
    public static UnbiasedTime Instance { get { return instance; } }

    public DateTime Now() { return EngineHost.Now; }
}
