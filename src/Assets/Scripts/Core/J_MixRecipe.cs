/*
 * Serializable mix recipe: resource type, index and count arrays, a coin cost, hatch seconds and
 * an egg price.
 */
using System;

[Serializable]
public class J_MixRecipe {
    public int[] resourceLiveType;
    public int[] resourceLiveIndex;
    public int[] resourceRequireCount;
    public int mixRequireCoin;
    public int hatchSpendSeconds;
    public int eggPrice;
}
