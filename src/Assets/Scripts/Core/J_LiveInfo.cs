/*
 * Serializable definition of one live kind, with liveType and liveIndex, a start price, coin
 * creation values, movement timing, text and two object-index arrays.
 */
using System;

[Serializable]
public class J_LiveInfo {
    public int liveType;
    public int liveIndex;
    public string liveName;
    
    public int upgradeStartPrice;
    
    public float createCoinStartAmount;
    public float createCoinRiseAmount;
    public float createCoinDelayTime;
    
    public float moveTime;
    public float breakTime;
    public float moveSpeed;
    
    public string description;

    public int[] happyObjectIndex;
    public int[] followObjectIndex;
}
