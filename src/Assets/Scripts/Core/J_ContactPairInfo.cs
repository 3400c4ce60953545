/*
 * Serializable holder for two int arrays, pair1 and pair2.
 */
using System;

[Serializable]
public class J_ContactPairInfo {
    public int[] pair1;
    public int[] pair2; 
}
