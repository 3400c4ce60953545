using NorvelixLibrary;
using NorvelixLibrary.EnumList;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A special live creature. InitInfo copies stats from J_LiveInfo, collects follow objects already
/// active in O_GameFlow and starts coin creation. CreateCoin sometimes gives a gem instead of
/// coins: it drops an object in normal play and credits the UI directly in edit mode. OnEnable and
/// OnDisable add and remove event listeners, and OnDisable also releases the follow icon and
/// emotion bubble. TouchUp saves the current position to the data manager and refreshes the contact
/// target.
/// </summary>
public class O_Special : P_Live
{
    public override void InitInfo(J_LiveInfo tmpAnimalInfo, int tmpIndex)
    {
        // Starts with no contact target and movement off, so nothing acts on half-copied stats.
        nowContactThingKind = new ThingKind(InteractionKind.NONE, -1, -1);
        isMovePossible = false;

        contactObjectList.Clear();

        happyObjectIndex = tmpAnimalInfo.happyObjectIndex;
        followObjectIndex = tmpAnimalInfo.followObjectIndex;
        createCoinTime = tmpAnimalInfo.createCoinDelayTime;
        moveSpeed = tmpAnimalInfo.moveSpeed;
        liveType = LiveType.SPECIAL;
        liveIndex = tmpAnimalInfo.liveIndex;
        index = tmpIndex;

        moveTime = tmpAnimalInfo.moveTime;
        breakTime = Random.Range(tmpAnimalInfo.breakTime, tmpAnimalInfo.breakTime + 1);
        moveTimer = 0;
        breakTimer = 0;

        // The rigid body script is tagged as an animal, while liveType on this object stays
        // SPECIAL.
        liveRigidScript.liveType = LiveType.ANIMAL;

        SetGainCoinAmount(true);

        if (liveType != LiveType.FISH || liveIndex != 0)
        {
            coinCor = StartCoroutine(CreateCoinCor());
        }

        // For each follow index, adds every active instance listed in O_GameFlow; indices missing
        // from the dictionary are skipped.
        for (int i = 0; i < followObjectIndex.Length; i++)
        {
            if (O_GameFlow.Instance.activeFollowObjectListGroupObjectIndex.ContainsKey(followObjectIndex[i]))
            {
                contactObjectList.AddRange(O_GameFlow.Instance.activeFollowObjectListGroupObjectIndex[followObjectIndex[i]]);
            }
        }

        SetFadeInEditWhenInit();
        SetNowContactObject();

        thingKind = new ThingKind(InteractionKind.NORMAL, (int)LiveType.SPECIAL, liveIndex);
        // Marked complete only after stats, contact list and contact target are set.
        isInitComplete = true;

        // Running TouchDown then TouchUp at setup applies the same touch handling as a real touch,
        // which includes TouchUp's position save and contact refresh.
        TouchDown();
        TouchUp();
    }

    protected override void CreateCoin()
    {
        // Only NORMAL and EDIT states give a reward; any other state produces nothing.
        if (O_GameFlow.Instance.nowGameState == GameState.NORMAL)
        {
            // Gem on a zero roll from Random.Range(0, specialLiveGainGemRate); with an integer
            // rate of 10 that is one chance in ten, and otherwise the roll gives coins.
            if (Random.Range(0, VarList.specialLiveGainGemRate).Equals(0))
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_GEM_OBJECT, this,
                    new CreateCoin(trans.position, coinObjectDropPos.position, VarList.specialLiveGainGem));
            }
            else
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_COIN_OBJECT, this,
                    new CreateCoin(trans.position, coinObjectDropPos.position, gainCoinAmount));
            }
        }
        else if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
        {
            // In edit mode nothing drops; the same gem-or-coin roll is posted straight to the gem
            // or coin UI.
            if (Random.Range(0, VarList.specialLiveGainGemRate).Equals(0))
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                    VarList.specialLiveGainGem);
            }
            else
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this, gainCoinAmount);
            }
        }
    }

    public override void OnEnable()
    {
        // These listeners must match the ones removed in OnDisable, or events would reach a
        // disabled object.
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

        SetNowContactObject();

        liveRigidScript.TouchUp();
    }

    public override void OnDisable()
    {
        // Kills running sprite tweens and sets alpha to zero at once, so the sprite is transparent
        // when next enabled.
        spriteRenderer.DOKill(false);
        spriteRenderer.DOFade(0, 0);

        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);
        EndTriggerEnter();

        // Deactivates the follow icon and emotion bubble and drops the references, so a later
        // enable starts with neither.
        if (followIcon != null)
        {
            followIcon.gameObject.SetActive(false);
            followIcon = null;
        }

        if (emotionBubble != null)
        {
            emotionBubble.gameObject.SetActive(false);
            emotionBubble = null;
        }
    }

    public override void TouchUp()
    {
        // Saves the current position into the data manager's active-live record under this live's
        // type and index.
        M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);

        SetNowContactObject();
        liveRigidScript.TouchUp();
    }
}
