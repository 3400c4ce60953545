/*
 * Serializable tuning table for home-tree upgrades: coin costs for home-tree level-ups, then six
 * upgrade groups that share one field pattern.
 */
using System;

[Serializable]
public class J_HomeTreeInfo {
    public int[] homeTreeLevelUpRequireCoin;
    
    /// <summary>
    /// Each of the six groups repeats five fields: a required home-tree-level array, an int start
    /// price, a float price rise rate, a start effect and an effect rise.
    /// </summary>
    public int[] maxAnimalCountRequireHomeTreeLevel;
    public int maxAnimalCountStartPrice;
    public float maxAnimalCountPriceRiseRate;
    public int maxAnimalCountStartEffect;
    public int maxAnimalCountEffectRise;

    public int[] maxFishCountRequireHomeTreeLevel;
    public int maxFishCountStartPrice;
    public float maxFishCountPriceRiseRate;
    public int maxFishCountStartEffect;
    public int maxFishCountEffectRise;

    public int[] maxCreateCountRequireHomeTreeLevel;
    public int maxCreateCountStartPrice;
    public float maxCreateCountPriceRiseRate;
    public int maxCreateCountStartEffect;
    public int maxCreateCountEffectRise;

    public int[] gaugeSpeedRequireHomeTreeLevel;
    public int gaugeSpeedStartPrice;
    public float gaugeSpeedPriceRiseRate;
    /// <summary>
    /// gaugeSpeed and fishCreateSpeed store their effects as float, while the other four groups use
    /// int effects.
    /// </summary>
    public float gaugeSpeedStartEffect;
    public float gaugeSpeedEffectRise;

    public int[] fishCreateSpeedRequireHomeTreeLevel;
    public int fishCreateSpeedStartPrice;
    public float fishCreateSpeedPriceRiseRate;
    public float fishCreateSpeedStartEffect;
    public float fishCreateSpeedEffectRise;

    public int[] autoCreateRequireHomeTreeLevel;
    public int autoCreateStartPrice;
    public float autoCreatePriceRiseRate;
    public int autoCreateStartEffect;
    public int autoCreateEffectRise;
}
