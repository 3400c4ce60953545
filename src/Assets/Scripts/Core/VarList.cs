/*
 * Defines small value structs that bundle the parameters of create, merge, remove, emotion and
 * text requests, plus a static table of tuning constants and the formulas that turn stored levels
 * into effects and prices. The formulas read base values from M_DataManager.Instance
 * (homeTreeInfo, liveInfo, objectInfo) and the player's current levels or owned counts from its
 * dbUser, so that data must be loaded before any Get method runs. Effects change linearly per
 * level above 1, coin prices compound by a rate once per level above 1 or per owned copy with
 * truncation to int at each step, and gem prices add a fixed step per level or copy, taken from
 * dictionaries on O_GameFlow.Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MergeLive
{
    public LiveType liveType;
    public int index;
    public int liveIndex;
    public Vector3 pos;

    public MergeLive(LiveType tmpLiveType, int tmpIndex , int tmpLiveIndex , Vector3 tmpPos)
    {
        liveType = tmpLiveType;
        index = tmpIndex;
        liveIndex = tmpLiveIndex;
        pos = tmpPos;
    }
}

public struct CreateCoin
{
    public Vector3 createPos;
    public Vector3 afterPos;
    public float coinAmount;

    public CreateCoin(Vector3 tmpCreatePos, Vector3 tmpAfterPos, float tmpCoinAmount)
    {
        createPos = tmpCreatePos;
        afterPos = tmpAfterPos;
        coinAmount = tmpCoinAmount;
    }
}

public struct RotateObject
{
    public int index;
    public int objectIndex;
    public Vector3 createPos;
    public int direction;

    public RotateObject(int tmpIndex , int tmpObjectIndex, Vector3 tmpCreatePos , int tmpDirection)
    {
        index = tmpIndex;
        objectIndex = tmpObjectIndex;
        createPos = tmpCreatePos;
        direction = tmpDirection;
    }
}

public struct CreateObject
{
    public int index;
    public int objectIndex;
    public Vector3 createPos;
    public int direction;
    public bool isFirstLoad;

    public CreateObject(int tmpIndex, int tmpObjectIndex, Vector3 tmpCreatePos , int tmpDirection , bool tmpIsFirstLoad)
    {
        index = tmpIndex;
        objectIndex = tmpObjectIndex;
        createPos = tmpCreatePos;
        direction = tmpDirection;
        isFirstLoad = tmpIsFirstLoad;
    }
}

public struct CreateEmotionBubble
{
    public EmotionType emotionIndex;
    public float emotionTime;
    public Transform followTrans;
    public P_Live sendLive;

    public CreateEmotionBubble(EmotionType tmpEmotionIndex , float tmpEmotionTime , Transform tmpFollowTrans , P_Live tmpSendLive)
    {
        emotionIndex = tmpEmotionIndex;
        emotionTime = tmpEmotionTime;
        followTrans = tmpFollowTrans;
        sendLive = tmpSendLive;
    }
}

public struct CreateInteractionText
{
    public string text;
    public Color color;
    public float time;

    public CreateInteractionText(string tmpText, Color tmpColor , float tmpTime)
    {
        text = tmpText;
        color = tmpColor;
        time = tmpTime;
    }
}

public struct CreateNest
{
    public int index;
    public int liveIndex;
    public Vector3 createPos;
    public bool isNowActiveEgg;
    public bool isFirstCreate;
    public string hatchFinishTime;

    public CreateNest(int tmpIndex , int tmpLiveIndex , Vector3 tmpCreatePos, bool tmpIsNowActiveEgg, bool tmpIsFristCreate, string tmpHatchFinishTime)
    {
        index = tmpIndex;
        liveIndex = tmpLiveIndex;
        createPos = tmpCreatePos;
        isNowActiveEgg = tmpIsNowActiveEgg;
        isFirstCreate = tmpIsFristCreate;
        hatchFinishTime = tmpHatchFinishTime;
    }
}

public struct CreateLive
{
    public LiveType liveType;
    public int index;
    public int liveIndex;
    public Vector3 createPos;
    public bool isFirstCreate;
    public bool isBirthSong;

    public CreateLive(LiveType tmpLiveType, int tmpIndex , int tmpLiveIndex , Vector3 tmpCreatePos, bool tmpIsFristCreate , bool tmpIsBirthSong)
    {
        liveType = tmpLiveType;
        index = tmpIndex;
        liveIndex = tmpLiveIndex;
        createPos = tmpCreatePos;
        isFirstCreate = tmpIsFristCreate;
        isBirthSong = tmpIsBirthSong;
    }
}

public struct RemoveObject
{
    public P_Object thisObject;
    public Vector3 createButtonPos;

    public RemoveObject(P_Object tmpObject , Vector3 tmpCreateButtonPos)
    {
        thisObject = tmpObject;
        createButtonPos = tmpCreateButtonPos;
    }
}

public struct LiveTypeAndLiveIndex
{
    public LiveType liveType;
    public int liveIndex;

    public LiveTypeAndLiveIndex(LiveType tmpLiveType , int tmpLiveIndex)
    {
        liveType = tmpLiveType;
        liveIndex = tmpLiveIndex;
    }
}

/// <summary>
/// Identifies a thing by three ints; == and != compare all three fields, while Equals and
/// GetHashCode keep the default struct behaviour.
/// </summary>
public struct ThingKind
{
    public int liveOrObject;
    public int type;
    public int index;

    public static bool operator == (ThingKind leftSide , ThingKind rightSide)
    {
        return (leftSide.liveOrObject == rightSide.liveOrObject) && (leftSide.type == rightSide.type) && (leftSide.index == rightSide.index);
    }

    public static bool operator != (ThingKind leftSide, ThingKind rightSide)
    {
        // This is the negation of the same three-field test used by ==, so the two operators never
        // agree on the same pair.
        return !((leftSide.liveOrObject == rightSide.liveOrObject) && (leftSide.type == rightSide.type) && (leftSide.index == rightSide.index));
    }

    public ThingKind(int tmpLiveOrObject , int tmpType , int tmpIndex)
    {
        liveOrObject = tmpLiveOrObject;
        type = tmpType;
        index = tmpIndex;
    }
}

public static class VarList
{
    public static int partyTimeRequireGem = 10;

    public static float specialEffectObjectGaugeSpeedAmount = 0.2f;

    public static int skill2RequireGem = 3;

    public static float gainGemCooltime = 60;

    public static float partyTimeCooltime = 60;
    public static float partyTimeEffectTime = 30;
    public static float partyTimeEffectSec = 0.1f;

    public static int afterAdsRewardGem = 3;
    public static int ratePopUpVisitCount = 5;

    public static float package0SaleSeconds = 72000;

    public static float package1SaleSeconds = 72000;

    /// <summary>
    /// These three package arrays are parallel: entry i of each describes package i, and
    /// UI_PackageElement reads the price by its packageIndex, so all three must keep the same
    /// length.
    /// </summary>
    public static float[] inAppPackagePrice = { 2.99f, 4.99f, 9.99f, 15.99f };
    public static int[] inAppPackageGemAmount = { 80, 100, 30, 30 };
    public static int[] inAppPackageHeartAmount = { 70000, 400000, 100000, 100000 };

    /// <summary>
    /// Parallel to inAppGemAmount: entry i is the price of the gem bundle at entry i, five bundles
    /// each.
    /// </summary>
    public static float[] inAppGemAmountPrice = { 0.99f, 2.99f, 4.99f, 19.99f, 29.99f };
    public static int[] inAppGemAmount = { 25, 75, 150, 750, 1250 };

    public static float goldFruitCooltime = 120;
    public static float goldFruitActiveTime = 30;

    public static float eggAdsReduceSec = 30;
    public static float eggGemReduceSec = 30;
    public static int eggGemRequireCount = 100;

    public static float editObjectAlpah = 0.7f;

    public static float activeModeOffObjectAlpah = 0.1f;
    public static float activeModeOffObjectShadowAlpah = 0.2f;

    /// <summary>
    /// GetCameraSize uses the level 1 and level 15 values; the level 14 value, 50, equals 11 + 13 *
    /// 3, the same result the linear formula gives at level 14.
    /// </summary>
    public static int cameraSizeLevel1 = 11;
    public static int cameraSizeLevel14 = 50;
    public static int cameraSizeLevel15 = 80;

    public static Color interactionTextBasicColor = Color.white;
    public static float interactionTextBasicTime = 2f;

    public static int specialLiveGainGemRate = 100;
    public static int specialLiveGainGem = 1;

    public static int unconnectedRewardMinSeconds = 60;
    public static int unconnectedRewardMaxSeconds = 3600;

    public static float skill0RiseCoinAmount = 5;

    public static float editThumbnailSize = 312f;
    public static float buyThumbnailSize = 165f;
    public static float buyEggThumbnailSize = 140f;
    public static float upgradeThumbnailSize = 191f;
    public static float bookThumbnailSize = 184f;
    public static float achievementThumbnailSize = 160f;
    public static float quizThumbnailSize = 250f;

    public static float riseRateUpgradeRequireCoin = 0.07f;
    public static float riseRateBuyRequireCoin = 0.6f;

    public static int[] cameraMoveRangeLevel = new int[] { 0 , 2 , 3 , 8 };

    public static int riverUnlockLevel = 15;

    public static int cliffUnlockLevel = 8;

    public static int[] cameraZoomLevel = new int[] { 11 , 20 ,26 , 32 , 38 , 44 , 50 , 60 , 70 , 80 };

    public static int nowVer = 1;

    public static float screenHeightStandard = 2208;
    public static float screenWidthStandard = 1242;
    /// <summary>
    /// Computed once, when the class is first used, from Screen.height at that moment, so later
    /// resolution changes do not update it; a 1104-pixel-high screen gives 2208 / 1104 = 2.
    /// </summary>
    public static float screenHeightAdjust = screenHeightStandard / Screen.height;

    public static float skill1EffectCreateTime = 1f;

    public static float skillRechargeCooltime = 600f;

    public static float happyRangeDist = 5f;

    public static Color inRiverColor = new Color(0.5f, 0.5f, 1f, 0.5f);

    public static float skill2ReduceFactor = 0.5f;

    /// <summary>
    /// Levels below 15 grow by 3 per level from cameraSizeLevel1, so level 1 gives 11 and level 14
    /// gives 50, while every level of 15 or more gives 80; level 0 would give 8.
    /// </summary>
    public static int GetCameraSize(int tmpLevel)
    {
        if(tmpLevel >= 15)
        {
            return cameraSizeLevel15;
        }
        else
        {
            return cameraSizeLevel1 + (tmpLevel - 1) * 3;
        }
    }

    /// <summary>
    /// Picks a random animal index among those the player has unlocked, weighting index i by 1 / (i
    /// + 1) so that lower indices are drawn more often.
    /// </summary>
    public static int GetSkill2LiveIndex()
    {
        int tmpBookMaxCount = 0;

        // Counts only the unbroken run of unlocked animals from index 0; the first animal with
        // level 0 stops the count, so unlocked animals after that gap can never be picked.
        for (int i = 0; i < M_DataManager.Instance.liveInfo[LiveType.ANIMAL].Length; i++)
        {
            if(M_DataManager.Instance.dbUser.nowLiveLevel[LiveType.ANIMAL][i] > 0)
            {
                tmpBookMaxCount++;
            }
            else
            {
                break;
            }
        }

        // With no unlocked animal at index 0 the method returns 0 without drawing.
        if (tmpBookMaxCount == 0) return 0;

        float tmpMostRareNum = 10000;
        float tmpAllSum = 0;

        List<float> tmpRarinessList = new List<float>();

        for (int i = 0; i < tmpBookMaxCount; i++)
        {
            // With three unlocked animals the weights are 10000, 5000 and about 3333.3, summing to
            // about 18333.3, so index 0 is chosen about 55% of the time and index 2 about 18%.
            float tmpRareness = (tmpMostRareNum / (i + 1));

            tmpRarinessList.Add(tmpRareness);
            tmpAllSum += tmpRareness;
        }

        float tmpRandomNum = UnityEngine.Random.Range(0, tmpAllSum);

        float tmpMinSum = 0;

        // Walks the cumulative sum of weights and returns the first index whose running total
        // exceeds the draw; a draw of 12000 with the weights above passes index 0 (10000) and
        // stops at index 1 (15000).
        for (int i = 0; i < tmpRarinessList.Count; i++)
        {
            tmpMinSum += tmpRarinessList[i];

            if(tmpRandomNum < tmpMinSum)
            {
                return i;
            }
        }

        // Reached only when the draw is not below the final running total, which happens when the
        // float Random.Range returns exactly its maximum, since the running total is built in the
        // same order as tmpAllSum.
        return 0;
    }

    /// <summary>
    /// Linear in the upgrade level: level 1 gives the start effect, and each further level adds the
    /// rise once; start 5 and rise 2 give 9 at level 3.
    /// </summary>
    public static int GetMaxFishCount()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        return tmpDataManager.homeTreeInfo.maxFishCountStartEffect + tmpDataManager.homeTreeInfo.maxFishCountEffectRise * (tmpDataManager.dbUser.nowHomeTreeMaxFishCountLevel - 1);
    }

    /// <summary>
    /// Compounds the start price by the rise rate once per level above 1, truncating to int after
    /// each step; start 10 and rate 0.15 give 11 at level 2 (11.5 truncated) and 12 at level 3
    /// (12.65 truncated), and a price too small to rise stays flat.
    /// </summary>
    public static int GetMaxFishCountUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        int tmpCoin = tmpDataManager.homeTreeInfo.maxFishCountStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeMaxFishCountLevel - 1; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * tmpDataManager.homeTreeInfo.maxFishCountPriceRiseRate);
        }

        return tmpCoin;
    }

    public static int GetMaxAnimalCount()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        return tmpDataManager.homeTreeInfo.maxAnimalCountStartEffect + tmpDataManager.homeTreeInfo.maxAnimalCountEffectRise * (tmpDataManager.dbUser.nowHomeTreeMaxAnimalCountLevel - 1);
    }

    public static int GetMaxAnimalCountUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        int tmpCoin = tmpDataManager.homeTreeInfo.maxAnimalCountStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeMaxAnimalCountLevel - 1; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * tmpDataManager.homeTreeInfo.maxAnimalCountPriceRiseRate);
        }

        return tmpCoin;
    }

    public static int GetMaxCreateCount()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        return tmpDataManager.homeTreeInfo.maxCreateCountStartEffect + tmpDataManager.homeTreeInfo.maxCreateCountEffectRise * (tmpDataManager.dbUser.nowHomeTreeMaxCreateCountLevel - 1);
    }

    public static int GetMaxCreateCountUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        int tmpCoin = tmpDataManager.homeTreeInfo.maxCreateCountStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeMaxCreateCountLevel - 1; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * tmpDataManager.homeTreeInfo.maxCreateCountPriceRiseRate);
        }

        return tmpCoin;
    }

    /// <summary>
    /// Unlike the count effects this subtracts, so the value falls with each level; nothing here
    /// clamps it, so enough levels can reach zero or below.
    /// </summary>
    public static float GetGaugeSpeed()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        return tmpDataManager.homeTreeInfo.gaugeSpeedStartEffect - tmpDataManager.homeTreeInfo.gaugeSpeedEffectRise * (tmpDataManager.dbUser.nowHomeTreeGaugeSpeedLevel - 1);
    }

    public static int GetGaugeSpeedUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        int tmpCoin = tmpDataManager.homeTreeInfo.gaugeSpeedStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeGaugeSpeedLevel - 1; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * tmpDataManager.homeTreeInfo.gaugeSpeedPriceRiseRate);
        }

        return tmpCoin;
    }

    public static float GetFishCreateSpeed()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        return tmpDataManager.homeTreeInfo.fishCreateSpeedStartEffect - tmpDataManager.homeTreeInfo.fishCreateSpeedEffectRise * (tmpDataManager.dbUser.nowHomeTreeFishCreateSpeedLevel - 1);
    }

    public static int GetFishCreateSpeedUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        int tmpCoin = tmpDataManager.homeTreeInfo.fishCreateSpeedStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeFishCreateSpeedLevel - 1; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * tmpDataManager.homeTreeInfo.fishCreateSpeedPriceRiseRate);
        }

        return tmpCoin;
    }

    /// <summary>
    /// Integer version of the same falling formula: start 10 and rise 1 give 8 at level 3.
    /// </summary>
    public static int GetAutoCreate()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        return tmpDataManager.homeTreeInfo.autoCreateStartEffect - tmpDataManager.homeTreeInfo.autoCreateEffectRise * (tmpDataManager.dbUser.nowHomeTreeAutoCreateLevel - 1);
    }

    public static int GetAutoCreateUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;

        int tmpCoin = tmpDataManager.homeTreeInfo.autoCreateStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeAutoCreateLevel - 1; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * tmpDataManager.homeTreeInfo.autoCreatePriceRiseRate);
        }

        return tmpCoin;
    }

    /// <summary>
    /// Linear in the live's level, then floored to two decimals: start 1.5, rise 0.333 and level 4
    /// give 2.499, times 100 is 249.9, floored to 249, giving about 2.49.
    /// </summary>
    public static float GetCreateCoin(LiveType tmpLiveType , int tmpLiveIndex, int tmpLiveLv)
    {
        J_LiveInfo tmpInfo = M_DataManager.Instance.liveInfo[tmpLiveType][tmpLiveIndex];

        return Mathf.Floor((tmpInfo.createCoinStartAmount + tmpInfo.createCoinRiseAmount * (tmpLiveLv - 1))* 100 ) * 0.01f;
    }

    /// <summary>
    /// Compounds the start price by 7% per level above 1 with truncation, and when truncation would
    /// leave the price unchanged it adds 1 so it still rises.
    /// </summary>
    public static int GetUpgradeRequireCoin(LiveType tmpLiveType, int tmpLiveIndex , int tmpLiveLv)
    {
        int tmpCoin = M_DataManager.Instance.liveInfo[tmpLiveType][tmpLiveIndex].upgradeStartPrice;

        int tmpPrevCoin = tmpCoin;

        for (int i = 0; i < tmpLiveLv - 1; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * riseRateUpgradeRequireCoin);

            // tmpPrevCoin is only updated after a bump, so this compares against the last bumped
            // value; start 5 gives 5.35 truncated to 5, bumped to 6 at level 2, then 7 at level 3,
            // and once 7% of the price is at least 1 the natural growth takes over and the bump
            // stops.
            if (tmpPrevCoin == tmpCoin)
            {
                tmpCoin++;
                tmpPrevCoin = tmpCoin;
            }
        }

        return tmpCoin;
    }

    /// <summary>
    /// Only live indices that are keys in upgradeSpecialemRequireRiseDic have a gem price; all
    /// others return 0. The dictionary is keyed by live index alone, so tmpLiveType only selects
    /// which liveInfo entry supplies the start price.
    /// </summary>
    public static int GetUpgradeRequireGem(LiveType tmpLiveType, int tmpLiveIndex , int tmpLiveLv)
    {
        if (O_GameFlow.Instance.upgradeSpecialemRequireRiseDic.ContainsKey(tmpLiveIndex))
        {
            int tmpGem = M_DataManager.Instance.liveInfo[tmpLiveType][tmpLiveIndex].upgradeStartPrice;

            // Adds the fixed step once per level above 1: start 10, step 5 and level 3 give 20.
            for (int i = 0; i < tmpLiveLv - 1; i++)
            {
                tmpGem += O_GameFlow.Instance.upgradeSpecialemRequireRiseDic[tmpLiveIndex];
            }

            return tmpGem;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Compounds the buy price by 60% per copy already owned, truncating each step: price 100 with
    /// two owned gives 160, then 256.
    /// </summary>
    public static int GetBuyRequireCoin(int tmpObjectIndex)
    {
        int tmpCoin = M_DataManager.Instance.objectInfo[tmpObjectIndex].buyPrice;

        int tmpObjectCount = M_DataManager.Instance.dbUser.nowObjectCount[tmpObjectIndex];

        for (int i = 0; i < tmpObjectCount; i++)
        {
            tmpCoin = (int)(tmpCoin + tmpCoin * riseRateBuyRequireCoin);
        }

        return tmpCoin;
    }

    /// <summary>
    /// Objects whose index is not a key in buyObjectGemRequireRiseDic return 0; for the rest the
    /// buy price grows by a fixed step per owned copy.
    /// </summary>
    public static int GetBuyRequireGem(int tmpObjectIndex)
    {
        if (O_GameFlow.Instance.buyObjectGemRequireRiseDic.ContainsKey(tmpObjectIndex))
        {
            int tmpGem = M_DataManager.Instance.objectInfo[tmpObjectIndex].buyPrice;

            int tmpObjectCount = M_DataManager.Instance.dbUser.nowObjectCount[tmpObjectIndex];

            // Copies up to goldenPackageBuyCount add nothing: price 20, step 10, three owned and
            // one golden package give 40, and when the golden count is at least the owned count
            // the base price is returned.
            for (int i = 0; i < tmpObjectCount - M_DataManager.Instance.dbUser.goldenPackageBuyCount; i++)
            {
                tmpGem += O_GameFlow.Instance.buyObjectGemRequireRiseDic[tmpObjectIndex];
            }

            return tmpGem;
        }
        else
        {
            return 0;
        }
    }
}
