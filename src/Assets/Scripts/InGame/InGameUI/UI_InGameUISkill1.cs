/*
 * Upgrade row for skill 1, priced and limited in the same way as the other skill rows. The cost at
 * level L is skillUpgradeStartPrice + (L-1) * skillUpgradeRisePrice. Upgrading stops once the
 * level equals skillCooltime.Length. A click posts the negative cost through GAIN_GEM_UI, stores
 * level + 1, rebuilds the texts and the button state, and posts UPDATE_SKILL_ICON_GAUGE with index
 * 1. The description text wraps the current effect time between this skill's two localized keys,
 * and the next-level line shows the duration gain.
 */
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

public class UI_InGameUISkill1 : P_InGameUpgradeTapElement 
{
	private int skillIndex = 1;

	public override
	void Start()
	{
		// No live object is attached to this row, hence the null, NONE and -1 arguments.
		Init (null, LiveType.NONE, -1);
		InitEventListener ();
		OnAfterGainCoin ();
	}
	
	public override void ButtonCoinActiveControl()
	{
		int canUseCoin = dataManager.dbUser.nowGem;
		int nowSkillLevel = dataManager.dbUser.nowSkillLevel [skillIndex];
		
		// Example: with five cooldown entries, levels 1 to 4 can still upgrade and level 5
		// disables the button.
		if(nowSkillLevel < dataManager.skillInfo[skillIndex].skillCooltime.Length)
		{
			// Example: start 30, rise 20, level 1 gives 30 + 0 * 20 = 30, so the first upgrade
			// costs the start price.
			int nowPrice = dataManager.skillInfo [skillIndex].skillUpgradeStartPrice + (nowSkillLevel-1) * dataManager.skillInfo [skillIndex].skillUpgradeRisePrice;
			
			if (canUseCoin < nowPrice) {
				elementListButton.interactable = false;
			}
			else {
				elementListButton.interactable = true;
			}
		}
		else
		{
			elementListButton.interactable = false;
		}
	}

	public override void ClickUpgrade()
	{
		int nowSkillLevel = dataManager.dbUser.nowSkillLevel [skillIndex];
		int plusCoin = dataManager.skillInfo [skillIndex].skillUpgradeStartPrice + (nowSkillLevel-1) * dataManager.skillInfo [skillIndex].skillUpgradeRisePrice;
		
		// The cost leaves as a negative gain event; the gem total is not changed directly here.
		M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, this, -plusCoin);
		
		dataManager.OnUpdateNowSkillLevel(skillIndex, dataManager.dbUser.nowSkillLevel [skillIndex]+1);
		
		UpdateInfo ();
		ButtonCoinActiveControl ();
		
		M_EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this, skillIndex);
	}

	public override void UpdateInfo()
	{
		int nowSkillLevel = dataManager.dbUser.nowSkillLevel [skillIndex];

        int plusCoin = dataManager.skillInfo[skillIndex].skillUpgradeStartPrice + (nowSkillLevel - 1) * dataManager.skillInfo[skillIndex].skillUpgradeRisePrice;

		if(nowSkillLevel < dataManager.skillInfo[skillIndex].skillCooltime.Length)
		{
			UpdateInfoText(LocalizationManager.instance.GetLocalizedValue("레벨") + " " + nowSkillLevel + " " + LocalizationManager.instance.GetLocalizedValue(dataManager.skillInfo [skillIndex].skillName),
                LocalizationManager.instance.GetLocalizedValue("스킬설명앞1") + dataManager.skillInfo[skillIndex].skillEffectTime[nowSkillLevel - 1] + LocalizationManager.instance.GetLocalizedValue("스킬설명뒤1"),
                LocalizationManager.instance.GetLocalizedValue("지속시간") + " +" + dataManager.skillInfo[skillIndex].skillUpgradeRiseEffect + LocalizationManager.instance.GetLocalizedValue("초"),
				plusCoin.ToString());
		}
		else
		{
			UpdateInfoText(LocalizationManager.instance.GetLocalizedValue("레벨") + " " + nowSkillLevel + " " + LocalizationManager.instance.GetLocalizedValue(dataManager.skillInfo[skillIndex].skillName),
				dataManager.skillInfo [skillIndex].skillDescription,
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
		}
	}
}
