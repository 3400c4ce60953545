/*
 * Serializable skill definition: a name and description, int arrays of cooldown and effect times,
 * and upgrade effect and price values.
 */
using System;

[Serializable]
public class J_SkillInfo {
    public int skillIndex;
    public string skillName;
    public string skillDescription;

    public int[] skillCooltime;
    public int[] skillEffectTime;
    public int skillUpgradeRiseEffect;

    public int skillUpgradeStartPrice;
    public int skillUpgradeRisePrice;
}
