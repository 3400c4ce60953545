/*
 * Spawns pooled game objects in response to event-manager notifications: live creatures, merge
 * results, placed and rotated decorations, coin and gem drops, emotion bubbles, follow icons,
 * interaction text and particle effects. Awake builds two lookup dictionaries from inspector
 * arrays. Start registers OnEvent for every handled event type, and OnEvent casts the payload and
 * routes it to one handler. Each handler takes an object from an EZObjectPool into the shared
 * nowPoolObject field and initialises its component. It then registers the object with O_GameFlow
 * or M_DataManager and posts follow-up notifications, such as birth effects and achievement
 * updates, some of which this class handles itself.
 */
using System.Collections.Generic;
using NorvelixLibrary;
using EZObjectPools;
using UnityEngine;

public class O_PoolManager : MonoBehaviour
{
    /// <summary>
    /// Inspector entry tying an object index to the pools of its rotated variants; a variant's
    /// position in objectPool is the direction value that selects it.
    /// </summary>
    [System.Serializable]
    public class PossibleRotateObject
    {
        public int objectIndex;
        public string objectName;
        public EZObjectPool[] objectPool;
    }
    /// <summary>
    /// Read only in Awake to fill rotationObjectPool, so each entry's objectIndex must be unique.
    /// </summary>
    public PossibleRotateObject[] PossibleRotateObjectList;
    public EZObjectPool goldEffectPool;
    public EZObjectPool waterEffectPool;
    public EZObjectPool birthEffectPool;
    public EZObjectPool birthCloudEffectPool;
    private M_DataManager dataManager;
    public EZObjectPool followIconPool;
    public EZObjectPool emotionBubblePool;
    public EZObjectPool interactionTextPool;
    public EZObjectPool createGemObjectPool;
    public EZObjectPool createCoinObjectPool;
    public Transform createPosTopLeft;
    public Transform createPosBottomRight;
    public Transform createFishPosTopLeft;
    public Transform createFishPosBottomRight;

    /// <summary>
    /// Each of these arrays is indexed by live index and stored in livePool under its LiveType
    /// during Awake.
    /// </summary>
    public EZObjectPool[] eggPool;
    public EZObjectPool[] animalPool;
    public EZObjectPool[] fishPool;
    public EZObjectPool[] specialPool;

    /// <summary>
    /// Indexed by object index and used only for direction 0 placements in OnCreateObject.
    /// </summary>
    public EZObjectPool[] objectPool;

    /// <summary>
    /// Shared out-slot filled by every TryGetNextObject call and read right after it, so it holds
    /// the most recently spawned object of any kind.
    /// </summary>
    private GameObject nowPoolObject;

    /// <summary>
    /// Maps an object index to its rotated-variant pools, which are indexed by direction.
    /// </summary>
    private Dictionary<int, EZObjectPool[]> rotationObjectPool = new Dictionary<int, EZObjectPool[]>();

    /// <summary>
    /// Maps a LiveType to its pool array; lives are looked up as livePool[type][liveIndex].
    /// </summary>
    private Dictionary<LiveType, EZObjectPool[]> livePool = new Dictionary<LiveType, EZObjectPool[]>();

    /// <summary>
    /// Builds both lookups before Start registers listeners, so the handlers find them filled;
    /// Dictionary.Add throws if an objectIndex repeats in PossibleRotateObjectList.
    /// </summary>
    private void Awake()
    {
        livePool.Add(LiveType.ANIMAL, animalPool);
        livePool.Add(LiveType.FISH, fishPool);
        livePool.Add(LiveType.SPECIAL, specialPool);
        livePool.Add(LiveType.EGG, eggPool);

        dataManager = M_DataManager.Instance;

        for (int a = 0; a < PossibleRotateObjectList.Length; a++)
        {
            rotationObjectPool.Add(PossibleRotateObjectList[a].objectIndex, PossibleRotateObjectList[a].objectPool);
        }
    }

    /// <summary>
    /// Registration waits until Start, after this object's Awake has filled the lookup
    /// dictionaries.
    /// </summary>
    private void Start()
    {
        InitEventListener();
    }

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.MERGE_ANIMAL, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_ANIMAL, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_COIN_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_GEM_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.ROTATE_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_FOLLOW_ICON, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_BIRTH_EFFECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_WATER_EFFECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_BIRTH_CLOUD_EFFECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CREATE_GOLD_EFFECT, OnEvent);
    }
    /// <summary>
    /// Routes a notification to its handler by casting param to the payload type that event
    /// carries. A payload of another type throws InvalidCastException, and Vector3 payloads are
    /// unboxed. Event types without a case are ignored. Only CREATE_FOLLOW_ICON uses sender, which
    /// must be a P_Live.
    /// </summary>
    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.MERGE_ANIMAL: OnMergeLive((MergeLive)param); break;
            case EnumList.EVENT_TYPE.CREATE_ANIMAL: OnCreateLive((CreateLive)param); break;
            case EnumList.EVENT_TYPE.CREATE_COIN_OBJECT: OnCreateCoinObject((CreateCoin)param); break;
            case EnumList.EVENT_TYPE.CREATE_GEM_OBJECT: OnCreateGemObject((CreateCoin)param); break;
            case EnumList.EVENT_TYPE.CREATE_OBJECT: OnCreateObject((CreateObject)param); break;
            case EnumList.EVENT_TYPE.ROTATE_OBJECT: OnRotateObject((RotateObject)param); break;
            case EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT: OnCreateInteractionText((CreateInteractionText)param); break;
            case EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE: OnCreateEmotionBubble((CreateEmotionBubble)param); break;
            case EnumList.EVENT_TYPE.CREATE_FOLLOW_ICON: OnCreateFollowIcon((Transform)param, (P_Live)sender); break;
            case EnumList.EVENT_TYPE.CREATE_WATER_EFFECT: OnCreateWaterEffect((Vector3)param); break;
            case EnumList.EVENT_TYPE.CREATE_BIRTH_EFFECT: OnCreateBirthEffect((Vector3)param); break;
            case EnumList.EVENT_TYPE.CREATE_BIRTH_CLOUD_EFFECT: OnCreateBirthCloudEffect((Vector3)param); break;
            case EnumList.EVENT_TYPE.CREATE_GOLD_EFFECT: OnCreateGoldEffect((Vector3)param); break;
        }
    }

    private void OnCreateGoldEffect(Vector3 param)
    {
        goldEffectPool.TryGetNextObject(param, Quaternion.identity);
    }

    private void OnCreateWaterEffect(Vector3 param)
    {
        waterEffectPool.TryGetNextObject(param, Quaternion.identity);
    }

    private void OnCreateBirthEffect(Vector3 param)
    {
        birthEffectPool.TryGetNextObject(param, Quaternion.identity);
    }

    private void OnCreateBirthCloudEffect(Vector3 param)
    {
        birthCloudEffectPool.TryGetNextObject(param, Quaternion.identity);
    }

    /// <summary>
    /// Spawns the icon at the transform's current position and stores it on the sending live as its
    /// followIcon.
    /// </summary>
    private void OnCreateFollowIcon(Transform param, P_Live sender)
    {
        followIconPool.TryGetNextObject(param.position, Quaternion.identity, out nowPoolObject);
        sender.followIcon = nowPoolObject.transform;
    }

    /// <summary>
    /// Keeps one bubble per live: the new bubble is initialised with the emotion, duration and
    /// owner, then any bubble the live already holds is deactivated and replaced by the new one.
    /// </summary>
    private void OnCreateEmotionBubble(CreateEmotionBubble param)
    {
        emotionBubblePool.TryGetNextObject(param.followTrans.position, Quaternion.identity, out nowPoolObject);
        nowPoolObject.GetComponent<O_EmotionBubble>().Init((int)param.emotionIndex, param.emotionTime, param.sendLive);
        if (param.sendLive.emotionBubble != null)
        {
            param.sendLive.emotionBubble.gameObject.SetActive(false);
            param.sendLive.emotionBubble = null;
        }
        param.sendLive.emotionBubble = nowPoolObject.transform;
    }

    /// <summary>
    /// Places the text at the local position of the shared start transform and sets its scale to
    /// one before initialising text, colour and duration.
    /// </summary>
    private void OnCreateInteractionText(CreateInteractionText param)
    {
        interactionTextPool.TryGetNextObject(UI_InGameUIManager.InteractionTextStartPos.localPosition, Quaternion.identity, out nowPoolObject);
        nowPoolObject.transform.localScale = Vector3.one;
        nowPoolObject.GetComponent<O_InteractionText>().Init(param.text, param.color, param.time);
    }

    /// <summary>
    /// Places a decoration. Direction 0 uses objectPool[objectIndex], and any other direction uses
    /// rotationObjectPool, so objectIndex must then be a key from PossibleRotateObjectList. Objects
    /// restored on first load skip the cloud effect, get ControlZ(false) and post no achievement
    /// updates.
    /// </summary>
    private void OnCreateObject(CreateObject param)
    {
        if (!param.isFirstLoad)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_BIRTH_CLOUD_EFFECT, this, param.createPos);
        }
        if (param.direction.Equals(0))
        {
            objectPool[param.objectIndex].TryGetNextObject(param.createPos, Quaternion.identity, out nowPoolObject);
        }
        else
        {
            rotationObjectPool[param.objectIndex][param.direction].TryGetNextObject(param.createPos, Quaternion.identity, out nowPoolObject);
        }
        // The object is initialised and added to O_GameFlow before ACTIVE_OBJECT is posted, so
        // listeners receive an object that is already set up.
        P_Object obj = nowPoolObject.GetComponent<P_Object>();
        obj.isNowSelect = true;
        obj.InitInfo(dataManager.objectInfo[param.objectIndex], param.index, param.isFirstLoad, param.direction);
        obj.ControlZ(!param.isFirstLoad);
        O_GameFlow.Instance.AddObject(obj);
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.ACTIVE_OBJECT, this, obj);

        // Fixed achievement keys, each raised by 1 for a newly placed object.
        if (!param.isFirstLoad) M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new KeyValuePair<int, int>(37, 1));
        if (!param.isFirstLoad) M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new KeyValuePair<int, int>(3, 1));
    }

    /// <summary>
    /// Swaps a placed object for one of its rotated variants. A direction at or past the variant
    /// count wraps to 0: with 4 variants, direction 4 becomes 0. The saved rotation is updated, and
    /// the new object replaces the entry at the same index in activeObjectList, so list order and
    /// indexes stay the same.
    /// </summary>
    private void OnRotateObject(RotateObject param)
    {
        if (param.direction >= rotationObjectPool[param.objectIndex].Length)
        {
            param.direction = 0;
        }
        rotationObjectPool[param.objectIndex][param.direction].TryGetNextObject(param.createPos, Quaternion.identity, out nowPoolObject);
        M_DataManager.Instance.OnUpdateNowActiveObjectRotation(param.index, param.direction);
        P_Object changeObject = nowPoolObject.GetComponent<P_Object>();
        O_GameFlow.Instance.activeObjectList.RemoveAt(param.index);
        O_GameFlow.Instance.activeObjectList.Insert(param.index, changeObject);
        changeObject.isNowSelect = true;
        changeObject.InitInfo(dataManager.objectInfo[param.objectIndex], param.index, false, param.direction);
        changeObject.ControlZ(true);
    }

    /// <summary>
    /// Gem and coin drops differ only in their pool: both spawn at createPos and call DropCoin
    /// toward afterPos with the amount.
    /// </summary>
    private void OnCreateGemObject(CreateCoin param)
    {
        createGemObjectPool.TryGetNextObject(param.createPos, Quaternion.identity, out nowPoolObject);
        nowPoolObject.GetComponent<O_CoinObject>().DropCoin(param.afterPos, param.coinAmount);
    }

    private void OnCreateCoinObject(CreateCoin param)
    {
        createCoinObjectPool.TryGetNextObject(param.createPos, Quaternion.identity, out nowPoolObject);
        nowPoolObject.GetComponent<O_CoinObject>().DropCoin(param.afterPos, param.coinAmount);
    }

    /// <summary>
    /// Spawns a live. A first creation picks its position by type and saves it through
    /// OnUpdateNowActiveLive, while a reload reuses the saved position with z forced to 0. The
    /// first appearance of a live index (level 0) sets its level to 1, flags it as new and posts
    /// discovery events.
    /// </summary>
    private void OnCreateLive(CreateLive param)
    {
        Vector3 createPos = Vector3.zero;
        if (param.isFirstCreate)
        {
            if (param.liveType == LiveType.ANIMAL)
            {
                // Centre of the main camera's viewport, 5 units in front of the camera.
                createPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f));
            }
            else if (param.liveType == LiveType.EGG)
            {
                createPos = param.createPos;
            }
            else if (param.liveType == LiveType.FISH)
            {
                // Random point inside the fish rectangle. Y runs from the bottom-right corner up
                // to the top-left corner so the lower bound comes first, and z is 0.
                createPos = new Vector3(Random.Range(createFishPosTopLeft.position.x, createFishPosBottomRight.position.x), Random.Range(createFishPosBottomRight.position.y, createFishPosTopLeft.position.y), 0f);
            }
            else
            {
                createPos = param.createPos;
            }
            dataManager.OnUpdateNowActiveLive(param.liveType, param.liveIndex, createPos);
        }
        else
        {
            createPos = new Vector3(param.createPos.x, param.createPos.y, 0f);
        }
        livePool[param.liveType][param.liveIndex].TryGetNextObject(createPos, Quaternion.identity, out nowPoolObject);
        // Eggs never go through discovery; level 0 means this live index has not been seen before.
        if (param.liveType != LiveType.EGG && dataManager.dbUser.nowLiveLevel[param.liveType][param.liveIndex] == 0)
        {
            dataManager.OnUpdateNowLiveLevel(param.liveType, param.liveIndex, 1);
            dataManager.OnUpdateIsShouldShowNewLive(param.liveType, param.liveIndex, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHECK_NEW_BOOK, this, null);
            // Fish index 0 still triggers the book check but gets no FIRST_DISCOVERY_ANIMAL
            // notification.
            if (param.liveType != LiveType.FISH || param.liveIndex != 0)
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, this, new KeyValuePair<LiveType, int>(param.liveType, param.liveIndex));
        }
        P_Live createLive = nowPoolObject.GetComponent<P_Live>();
        // Birth effects are only for animals, eggs and specials, and only on first creation. With
        // a birth-effect anchor, a birth song shows a 6-second SING bubble plus the birth effect,
        // and otherwise a cloud. Without an anchor the cloud appears at the spawn position.
        if (param.liveType == LiveType.ANIMAL || param.liveType == LiveType.EGG || param.liveType == LiveType.SPECIAL)
        {
            if (createLive.createBirthEffectPos != null && param.isFirstCreate)
            {
                if (!param.isBirthSong)
                {
                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_BIRTH_CLOUD_EFFECT, this, createLive.createBirthEffectPos.position);
                }
                else
                {
                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.SING, 6f, createLive.emotionPivot, createLive));
                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_BIRTH_EFFECT, this, createLive.createBirthEffectPos.position);
                }
            }
            else if (param.isFirstCreate)
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_BIRTH_CLOUD_EFFECT, this, createPos);
            }
        }
        O_GameFlow.Instance.AddLive(param.liveType, createLive);
        createLive.InitInfo(dataManager.liveInfo[param.liveType][param.liveIndex], param.index);
        createLive.ControlNowSelect(true);

        // Fish index 0 carries an O_FishEgg component: new ones start their sequence, and reloaded
        // ones go straight to the finished state through DoFisnish.
        if (param.liveType == LiveType.FISH && param.liveIndex == 0)
        {
            if (param.isFirstCreate)
            {
                nowPoolObject.GetComponent<O_FishEgg>().DoStart();
            }
            else
            {
                nowPoolObject.GetComponent<O_FishEgg>().DoFisnish();
            }
        }
        // Animals use their live index as the achievement key, and fish are offset past all
        // animals: with 10 animal entries, fish 2 reports key 12. Animal index 0 also counts
        // toward a daily achievement.
        if (param.liveType == LiveType.ANIMAL && param.isFirstCreate)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new KeyValuePair<int, int>(param.liveIndex, 1));
            if (param.liveIndex == 0)
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new KeyValuePair<int, int>(0, 1));
        }
        else if (param.liveType == LiveType.FISH && param.isFirstCreate)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new KeyValuePair<int, int>(param.liveIndex + dataManager.liveInfo[LiveType.ANIMAL].Length, 1));
        }
        else if (param.liveType == LiveType.SPECIAL && param.isFirstCreate)
        {
            // A special live shows a fixed interaction text on first creation instead of reporting
            // an achievement.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText("휘귀한 동물들은 가끔 보석을 생성해요", VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
        }
    }

    /// <summary>
    /// Builds the live produced by a merge at the merge position. Unlike creation, fish index 0
    /// also posts FIRST_DISCOVERY_ANIMAL here. The cloud effect is always shown, at the anchor if
    /// one is set and otherwise at the merge position, and every merge reports achievement
    /// progress.
    /// </summary>
    private void OnMergeLive(MergeLive param)
    {
        livePool[param.liveType][param.liveIndex].TryGetNextObject(param.pos, Quaternion.identity, out nowPoolObject);
        if (dataManager.dbUser.nowLiveLevel[param.liveType][param.liveIndex] == 0)
        {
            dataManager.OnUpdateNowLiveLevel(param.liveType, param.liveIndex, 1);
            dataManager.OnUpdateIsShouldShowNewLive(param.liveType, param.liveIndex, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHECK_NEW_BOOK, this, null);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, this, new KeyValuePair<LiveType, int>(param.liveType, param.liveIndex));
        }
        P_Live mergeResultLive = nowPoolObject.GetComponent<P_Live>();
        if (mergeResultLive.createBirthEffectPos != null)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_BIRTH_CLOUD_EFFECT, this, mergeResultLive.createBirthEffectPos.position);
        }
        else
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_BIRTH_CLOUD_EFFECT, this, param.pos);
        }
        O_GameFlow.Instance.AddLive(param.liveType, mergeResultLive);
        mergeResultLive.InitInfo(dataManager.liveInfo[param.liveType][param.liveIndex], param.index);
        // Counted for every merge regardless of type, alongside the per-type key below.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new KeyValuePair<int, int>(35, 1));
        if (param.liveType == LiveType.ANIMAL)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new KeyValuePair<int, int>(param.liveIndex, 1));
        }
        else if (param.liveType == LiveType.FISH)
        {
            // Same offset as in OnCreateLive: fish keys follow all animal keys.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new KeyValuePair<int, int>(param.liveIndex + dataManager.liveInfo[LiveType.ANIMAL].Length, 1));
        }

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new KeyValuePair<int, int>(1, 1));
        // Any fish merge restarts egg creation. Merging into fish index 1 once quiz progress
        // reaches 15 also reports the MERG_FISH_EGG interaction, which O_QuizManager handles.
        if (param.liveType == LiveType.FISH)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.START_EGG_CREATE_COR, this, null);
            if (param.liveIndex == 1 && M_DataManager.Instance.dbUser.nowQuizProgress >= 15)
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.MERG_FISH_EGG);
            }
        }
        // During the tutorial every merge also signals the first-merge step.
        if (UI_InGameUIManager.isTutorial)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.TUTORIAL_FIRST_MERGE, this, null);
        }
    }
}
