/*
 * Runs one placed creature: it wanders the ground, drops coins on a timer, is drawn toward certain
 * active objects, and can be dragged and merged. A central event manager drives it: enabling
 * registers listeners and bumps the animal count, and disabling reverses both. InitInfo must run
 * before movement or coin output are meaningful. The coin rate it reports is kept as a running
 * total: each change first withdraws the old rate and then adds the new one. Update alternates a
 * move phase and a pause phase, while a physics coroutine steers it out of overlaps with object
 * colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary;
using DG.Tweening;

public class P_Live : P_Thing
{
    public Transform createBirthEffectPos;

    public SpriteRenderer shadowSprite;
    public bool isMovePossible = true;

    /// <summary>
    /// Solid collider; it stays a trigger except while being dragged out of an overlap by
    /// TriggerEnterCor.
    /// </summary>
    public Collider2D rigidColl;
    public Collider2D touchColl;
    public O_LiveRigid liveRigidScript;
    public Rigidbody2D rigid;
    public SpriteRenderer spriteRenderer;
    public O_ControlPosZ controlPosZ;
    public Transform coinObjectDropPos;

    public Transform trans;
    public int index;
    public LiveType liveType;
    public int liveIndex;
    public Transform emotionPivot;
    public Transform followIcon;
    public Transform emotionBubble;

    protected Coroutine coinCor;

    /// <summary>
    /// Active objects whose index appears in followObjectIndex; SetNowContactObject picks its
    /// target from this list.
    /// </summary>
    protected List<P_Object> contactObjectList = new List<P_Object>();
    /// <summary>
    /// Unit movement direction; only x and y are used, and Update adds dir * moveSpeed * deltaTime
    /// each frame.
    /// </summary>
    protected Vector3 dir = Vector3.zero;
    public float moveTimer = 0f;
    public float moveTime = 0f;
    public float breakTimer = 0f; //도착 후 잠시 멈추는 시간
    public float breakTime = 0f;

    /// <summary>
    /// Passed to O_GameFlow to compute bonusCoinPercent.
    /// </summary>
    protected int[] happyObjectIndex;
    /// <summary>
    /// Object indexes this creature follows; ACTIVE_OBJECT and INACTIVE_OBJECT events only matter
    /// when the object's index is listed here.
    /// </summary>
    protected int[] followObjectIndex;
    protected float moveSpeed;
    protected float createCoinTime;
    protected float gainCoinAmount;
    /// <summary>
    /// Percent, so 12.5 means +12.5% coins.
    /// </summary>
    private float bonusCoinPercent = 0f;

    protected float happyRangeDist;

    protected Transform nowContactObjectTrans;
    protected P_Object nowContactObject;
    /// <summary>
    /// True while a followed object was within happyRangeDist at the last SetNowContactObject call;
    /// Update then steers toward it and shows a follow icon.
    /// </summary>
    protected bool isNowHappyTime = false;

    /// <summary>
    /// Reused buffer for GetContacts, so at most 10 contacts are read per physics step.
    /// </summary>
    ContactPoint2D[] contactRigid = new ContactPoint2D[10];

    /// <summary>
    /// Guards the coin-rate bookkeeping, so a rate is only withdrawn after one has been posted.
    /// </summary>
    protected bool isInitComplete = false;

    /// <summary>
    /// Layer number for comparing gameObject.layer, while the mask below feeds the ContactFilter2D.
    /// </summary>
    private int objectRigidLayer;
    private int objectRigidLayerMask;
    private Coroutine triggerCor;

    public virtual void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.EDIT_MODE_CHANGE:
                OnEditModeChange((bool)param);
                break;
            case EnumList.EVENT_TYPE.ACTIVE_OBJECT:
                OnActiveObject((P_Object)param);
                break;
            case EnumList.EVENT_TYPE.INACTIVE_OBJECT:
                OnInactiveObject((P_Object)param);
                break;
            case EnumList.EVENT_TYPE.LEVEL_UP_LIVE:
                OnLevelUpLive((KeyValuePair<LiveType, int>)param);
                break;
            case EnumList.EVENT_TYPE.USE_SKILL_1:
                OnUseSkill1();
                break;
        }
    }

    /// <summary>
    /// Restarts coin production so the loop picks the skill interval on its next wait. It does this
    /// even when InitInfo did not start one.
    /// </summary>
    void OnUseSkill1()
    {
        if (coinCor != null)
        {
            StopCoroutine(coinCor);
        }
        coinCor = StartCoroutine(CreateCoinCor());
    }

    /// <summary>
    /// Keeps the shared coins-per-second total right by posting the negative of the old rate before
    /// recomputing. For example, 10 coins every 5 s posts -2, then posts the new rate.
    /// </summary>
    public void SetGainCoinAmount(bool tmpIsChangeBonus)
    {
        // Skipped on the first call from InitInfo, since no rate has been posted yet.
        if (isInitComplete)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, -(gainCoinAmount / createCoinTime));
        }

        if (tmpIsChangeBonus)
        {
            bonusCoinPercent = O_GameFlow.Instance.GetBonusCoinPercent(happyObjectIndex);
        }

        // Base amount comes from the live's current stored level.
        gainCoinAmount = VarList.GetCreateCoin(liveType, liveIndex, M_DataManager.Instance.dbUser.nowLiveLevel[liveType][liveIndex]);

        // Applies the bonus and truncates to two decimals. Example: base 7 with 12.5% gives 7 *
        // 1.125 = 7.875, then 787.5 floors to 787, giving 7.87.
        if (bonusCoinPercent != 0f)
        {
            gainCoinAmount = Mathf.Floor((gainCoinAmount * (1f + bonusCoinPercent * 0.01f)) * 100f) * 0.01f;
        }

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, gainCoinAmount / createCoinTime);
    }

    /// <summary>
    /// Only the level-up of this exact type and index triggers a recompute; the bonus is kept as
    /// is.
    /// </summary>
    void OnLevelUpLive(KeyValuePair<LiveType, int> param)
    {
        if (liveType == param.Key && liveIndex == param.Value)
        {
            SetGainCoinAmount(false);
        }
    }

    /// <summary>
    /// Adds the object's effect to the bonus once for the first matching index, then tracks the
    /// object as a possible target without duplicates.
    /// </summary>
    void OnActiveObject(P_Object param)
    {
        for (int a = 0; a < followObjectIndex.Length; a++)
        {
            if (followObjectIndex[a] == param.objectIndex)
            {
                bonusCoinPercent += param.happyEffect;
                SetGainCoinAmount(true);

                if (!contactObjectList.Contains(param))
                {
                    contactObjectList.Add(param);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Mirror of OnActiveObject: removes the object's effect and stops targeting it.
    /// </summary>
    void OnInactiveObject(P_Object param)
    {
        for (int a = 0; a < followObjectIndex.Length; a++)
        {
            if (followObjectIndex[a] == param.objectIndex)
            {
                bonusCoinPercent -= param.happyEffect;
                SetGainCoinAmount(true);

                if (contactObjectList.Contains(param))
                {
                    contactObjectList.Remove(param);
                }
                break;
            }
        }
    }

    protected virtual void OnEditModeChange(bool param)
    {
        if (param) //true : edit
        {
            // Killing running tweens first keeps an earlier fade from overriding this one.
            shadowSprite.DOKill();
            shadowSprite.DOFade(0f, 0.5f);
            if (followIcon != null)
            {
                SpriteRenderer followSprite = followIcon.GetComponent<SpriteRenderer>();

                followSprite.DOKill();
                followSprite.DOFade(0f, 0.5f);
            }

            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();

                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(0f, 0.5f);
                emotionBubbleScript.emotionRenderer.DOFade(0f, 0.5f);
            }

            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0f, 0.5f);
        }
        else
        {
            // Leaving edit mode also ends any touch state left on the rigid helper.
            liveRigidScript.TouchUp();
            shadowSprite.DOKill();
            shadowSprite.DOFade(1f, 0.5f);
            if (followIcon != null)
            {
                SpriteRenderer followSprite = followIcon.GetComponent<SpriteRenderer>();

                followSprite.DOKill();
                followSprite.DOFade(1f, 0.5f);
            }

            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();

                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(1f, 0.5f);
                emotionBubbleScript.emotionRenderer.DOFade(1f, 0.5f);
            }

            spriteRenderer.DOKill();
            spriteRenderer.DOFade(1f, 0.5f);
        }
    }

    /// <summary>
    /// Sets up a freshly placed creature from its data row. It starts unable to move; the touch
    /// flow enables movement later.
    /// </summary>
    public virtual void InitInfo(J_LiveInfo tmpAnimalInfo, int tmpIndex)
    {
        // -1 marks no pending contact, so TouchUpFinish skips ContactEvent.
        nowContactThingKind = new ThingKind(-1, -1, -1);

        isMovePossible = false;
        contactObjectList.Clear();

        happyObjectIndex = tmpAnimalInfo.happyObjectIndex;
        followObjectIndex = tmpAnimalInfo.followObjectIndex;
        createCoinTime = tmpAnimalInfo.createCoinDelayTime;
        moveSpeed = tmpAnimalInfo.moveSpeed;
        liveType = (LiveType)tmpAnimalInfo.liveType;
        liveIndex = tmpAnimalInfo.liveIndex;

        index = tmpIndex;
        moveTime = tmpAnimalInfo.moveTime;
        // Pause length is randomized once per creature in [breakTime, breakTime + 1).
        breakTime = Random.Range(tmpAnimalInfo.breakTime, tmpAnimalInfo.breakTime + 1f);
        // Starting moveTimer at moveTime makes the first Update enter the pause phase instead of
        // moving.
        moveTimer = moveTime;
        breakTimer = 0f;

        liveRigidScript.liveType = liveType;

        SetGainCoinAmount(true);

        // Type FISH with index 0 is set up without a coin loop.
        if (!(liveType == LiveType.FISH && liveIndex == 0))
        {
            coinCor = StartCoroutine(CreateCoinCor());
        }

        // Seeds the target list with followed objects that are already active.
        for (int a = 0; a < followObjectIndex.Length; a++)
        {
            if (O_GameFlow.Instance.activeFollowObjectListGroupObjectIndex.ContainsKey(followObjectIndex[a]))
            {
                contactObjectList.AddRange(O_GameFlow.Instance.activeFollowObjectListGroupObjectIndex[followObjectIndex[a]]);
            }
        }

        // Fades apply with zero duration, so alpha is correct immediately for the current game
        // state.
        SetFadeInEditWhenInit();

        SetNowContactObject();

        thingKind = new ThingKind(0, (int)liveType, liveIndex);

        // Set last so SetGainCoinAmount above did not withdraw a rate that was never posted.
        isInitComplete = true;
    }

    /// <summary>
    /// Instantly hides the visuals in edit state and shows them in normal state; any other state
    /// leaves alpha unchanged.
    /// </summary>
    public virtual void SetFadeInEditWhenInit()
    {
        if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
        {
            shadowSprite.DOKill();
            shadowSprite.DOFade(0f, 0f);
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0f, 0f);

            if (followIcon != null)
            {
                SpriteRenderer followSprite = followIcon.GetComponent<SpriteRenderer>();

                followSprite.DOKill();
                followSprite.DOFade(0f, 0f);
            }

            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();

                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(0f, 0f);
                emotionBubbleScript.emotionRenderer.DOFade(0f, 0f);
            }

        }
        else if (O_GameFlow.Instance.nowGameState == GameState.NORMAL)
        {
            shadowSprite.DOKill();
            shadowSprite.DOFade(1f, 0f);
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(1f, 0f);

            if (followIcon != null)
            {
                SpriteRenderer followSprite = followIcon.GetComponent<SpriteRenderer>();

                followSprite.DOKill();
                followSprite.DOFade(1f, 0f);
            }

            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();

                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(1f, 0f);
                emotionBubbleScript.emotionRenderer.DOFade(1f, 0f);
            }
        }
    }

    public virtual void OnEnable()
    {
        liveRigidScript.TouchUp();
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

        // The creature itself is sent as the parameter, so the merge manager can track it.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.ADD_MERGE_MANAGER, this, this);

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_ANIMAL_COUNT, this, 1);

        // Picks a target and a fresh random direction each time the object is re-enabled.
        SetNowContactObject();
    }

    public virtual void OnDisable()
    {
        spriteRenderer.DOKill();
        spriteRenderer.DOFade(0f, 0f);

        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

        // Withdraws this creature's coin rate only if InitInfo had posted one, then clears the
        // flag so a later disable can't withdraw it twice.
        if (isInitComplete)
        {
            StopAllCoroutines();

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, -(gainCoinAmount / createCoinTime));
        }

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.REMOVE_MERGE_MANAGER, this, this);

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_ANIMAL_COUNT, this, -1);

        isInitComplete = false;
        // Restores the kinematic trigger state, in case a push-out was cut off.
        EndTriggerEnter();

        // Follow icon and bubble are deactivated and the references dropped, so new ones get
        // requested when needed.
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

    protected virtual void Awake()
    {
        objectRigidLayer = LayerMask.NameToLayer("ObjectRigid");
        objectRigidLayerMask = LayerMask.GetMask("ObjectRigid");

        happyRangeDist = VarList.happyRangeDist;

        trans = transform;
        isNowHappyTime = false;
    }

    /// <summary>
    /// Chooses the first object in list order that is within happyRangeDist, not the nearest one. A
    /// random direction is picked in either case; Update later steers toward the target.
    /// </summary>
    protected virtual void SetNowContactObject()
    {
        if (contactObjectList.Count > 0)
        {
            for (int a = 0; a < contactObjectList.Count; a++)
            {
                float dist = Vector3.Distance(contactObjectList[a].trans.position, trans.position);

                if (dist < happyRangeDist)
                {
                    nowContactObject = contactObjectList[a];
                    nowContactObjectTrans = contactObjectList[a].trans;

                    isNowHappyTime = true;

                    SetDir();
                    SetImageDirection();
                    return;
                }
            }
        }
        SetDir();
        SetImageDirection();

        nowContactObject = null;
        nowContactObjectTrans = null;

        isNowHappyTime = false;
    }

    /// <summary>
    /// Negative x keeps scale (1,1,1). Zero or positive x mirrors the sprite horizontally.
    /// </summary>
    public virtual void SetImageDirection()
    {
        if (dir.x < 0)
        {
            trans.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            trans.localScale = new Vector3(-1, 1, 1);
        }
    }

    protected virtual void Update()
    {
        if (isMovePossible)
        {
            // Requests a follow icon through an event, and assumes a listener assigns followIcon.
            // If none is assigned, the request repeats every frame.
            if (isNowHappyTime && followIcon == null)
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_FOLLOW_ICON, this, emotionPivot);
            }
            else if (!isNowHappyTime && followIcon != null)
            {
                followIcon.gameObject.SetActive(false);
                followIcon = null;
            }

            // Move phase. Once moveTimer reaches moveTime, the pause phase runs until breakTimer
            // reaches breakTime. Both then reset and a new target and direction are picked.
            if (moveTimer < moveTime)
            {
                if (isNowHappyTime)
                {
                    float dist = Vector3.Distance(trans.position, nowContactObject.trans.position);

                    // Out of range of the target, the creature heads back toward it with a random
                    // ±30° offset. Inside the range it keeps its current direction.
                    if (dist >= happyRangeDist)
                    {
                        dir = (Quaternion.Euler(0f, 0f, Random.Range(-30f, 30f)) * (nowContactObjectTrans.position - trans.position)).normalized;
                        SetImageDirection();
                    }
                }

                if (followIcon != null)
                {
                    followIcon.position = emotionPivot.position;
                }

                if (emotionBubble != null)
                {
                    emotionBubble.position = emotionPivot.position;
                }

                moveTimer += Time.deltaTime;

                trans.position += dir * Time.deltaTime * moveSpeed;

                ControlNowSelect(false);
            }
            else if (breakTimer < breakTime)
            {
                breakTimer += Time.deltaTime;
            }
            else
            {
                moveTimer = 0f;
                breakTimer = 0f;
                SetNowContactObject();
            }

            // Runs on every movable frame, so the creature can't keep walking past the ground
            // bounds.
            SetMoveRange();
        }
    }

    /// <summary>
    /// Reflects the direction back inward when the position is past an edge. groundTopLeft gives
    /// min x and max y, and groundBottomRight gives max x and min y. The position itself is not
    /// clamped.
    /// </summary>
    protected virtual void SetMoveRange()
    {
        Vector3 pos = trans.position;

        if (pos.x < O_GameFlow.Instance.groundTopLeft.position.x)
        {
            dir = new Vector3(Mathf.Abs(dir.x), dir.y, 0f);
        }
        if (pos.x > O_GameFlow.Instance.groundBottomRight.position.x)
        {
            dir = new Vector3(-Mathf.Abs(dir.x), dir.y, 0f);
        }
        if (pos.y < O_GameFlow.Instance.groundBottomRight.position.y)
        {
            dir = new Vector3(dir.x, Mathf.Abs(dir.y), 0f);
        }
        if (pos.y > O_GameFlow.Instance.groundTopLeft.position.y)
        {
            dir = new Vector3(dir.x, -Mathf.Abs(dir.y), 0f);
        }

        SetImageDirection();
    }



    public virtual void SetDir(Vector2 tmpDir)
    {
        dir = tmpDir.normalized;
    }

    protected virtual void SetDir()
    {
        // Components drawn in [-1,1], so diagonals are slightly favored after normalizing.
        dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f).normalized;
    }

    /// <summary>
    /// In normal state a physical coin object is dropped from the creature toward the drop point.
    /// In edit state the amount goes straight to the UI gain event.
    /// </summary>
    protected virtual void CreateCoin()
    {
        if (O_GameFlow.Instance.nowGameState == GameState.NORMAL)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_COIN_OBJECT, this, new CreateCoin(trans.position, coinObjectDropPos.position, gainCoinAmount));
        }
        else if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this, gainCoinAmount);
        }
    }

    /// <summary>
    /// First yield waits one frame. The cached waits hold createCoinTime from when the loop
    /// started, so later changes need a restart. The skill flag is checked before every wait.
    /// </summary>
    public IEnumerator CreateCoinCor()
    {
        yield return null;

        WaitForSeconds WaitForSeconds = new WaitForSeconds(createCoinTime);
        WaitForSeconds WaitForSecondsSkill1Effect = new WaitForSeconds(VarList.skill1EffectCreateTime);
        while (true)
        {
            if (O_SkillManager.isNowApplySkill1)
            {
                yield return WaitForSecondsSkill1Effect;
            }
            else
            {
                yield return WaitForSeconds;
            }

            CreateCoin();
        }
    }

    public void ControlNowSelect(bool isNowSelect)
    {
        controlPosZ.ControlNowSelect(isNowSelect);
    }

    /// <summary>
    /// While held, the body is kinematic and its collider a trigger, so it doesn't push objects.
    /// Movement and happy state are off until TouchUpFinish.
    /// </summary>
    public virtual void TouchDown()
    {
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
        rigid.bodyType = RigidbodyType2D.Kinematic;
        rigidColl.isTrigger = true;

        isNowHappyTime = false;
        isMovePossible = false;
        ControlNowSelect(true);

        liveRigidScript.TouchDown();
    }

    public virtual void TouchUpFinish(bool tmpIsContactObject)
    {
        // Dropped onto an object: the position is saved and the creature walks downward within
        // ±45° right away, since moveTimer is 0.
        if (tmpIsContactObject)
        {
            M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);

            dir = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-45, 45)) * (Vector2.down.normalized);
            moveTimer = 0f;
        }
        else
        {
            SetNowContactObject();
            // Otherwise it starts in the pause phase and waits breakTime before moving.
            moveTimer = moveTime;
        }

        ControlNowSelect(false);

        isMovePossible = true;
        breakTimer = 0f;

        SetImageDirection();

        // Handles a contact recorded during the drag, if any.
        if (nowContactThingKind.liveOrObject != -1)
        {
            ContactEvent(nowContactThingKind);
        }

        // The activeSelf check avoids asking for an icon when the creature has just been disabled,
        // for example by a merge.
        if (isNowHappyTime && followIcon == null && gameObject.activeSelf)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_FOLLOW_ICON, this, emotionPivot);
        }

        if (followIcon != null)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.TUTORIAL_NEAR_OBJECT, null, null);
        }
    }

    /// <summary>
    /// Saves the drop position and lets O_GameFlow check for a nearby matching creature before
    /// re-picking a target.
    /// </summary>
    public virtual void TouchUp()
    {
        M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);
        O_GameFlow.Instance.GetNearAnimal(this, touchColl, liveType, liveIndex);
        SetNowContactObject();
        liveRigidScript.TouchUp();
    }

    /// <summary>
    /// Removes the other creature, stores a new creature one level higher at this position, and
    /// then removes this one. MERGE_ANIMAL gets the last index of the stored active list of param's
    /// type, read after the new entry is added.
    /// </summary>
    public virtual void Merge(P_Live param)
    {
        M_SoundManager.Instance.birth.Play();

        O_GameFlow.Instance.RemoveLive(param.liveType, param.index);
        M_DataManager.Instance.OnUpdateNowInactiveLive(liveType, param.index, param.liveIndex);

        M_DataManager.Instance.OnUpdateNowActiveLive(liveType, liveIndex + 1, trans.position);
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.MERGE_ANIMAL, this, new MergeLive(liveType, M_DataManager.Instance.dbUser.nowActiveLive[param.liveType].Count - 1, liveIndex + 1, trans.position));

        M_DataManager.Instance.OnUpdateNowInactiveLive(liveType, index, liveIndex);
        O_GameFlow.Instance.RemoveLive(param.liveType, index);
    }

    public virtual void SetDirUsingDestination(Vector3 tmpDestination)
    {
        dir = (tmpDestination - trans.position).normalized;
        SetImageDirection();
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // Only reacts to object colliders while wandering. A running push-out is not started
        // twice.
        if (coll.gameObject.layer.Equals(objectRigidLayer) && isMovePossible)
        {
            if (triggerCor == null)
            {
                triggerCor = StartCoroutine(TriggerEnterCor());
            }
            SetImageDirection();
        }
    }


    public IEnumerator TriggerEnterCor()
    {
        ContactFilter2D tmpFilter = new ContactFilter2D();
        tmpFilter.SetLayerMask(objectRigidLayerMask);
        tmpFilter.useLayerMask = true;

        // Becoming a dynamic non-trigger body lets physics report contacts and separate the
        // overlap.
        rigid.bodyType = RigidbodyType2D.Dynamic;
        rigidColl.isTrigger = false;

        // Two fixed steps give the physics engine time to register contacts before they are read.
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();

        while (true)
        {
            int contactCount = rigidColl.GetContacts(tmpFilter, contactRigid);
            if (contactCount == 0)
            {
                break;
            }

            Vector3 tmp = Vector3.zero;
            // Sums unit vectors pointing from each contact to the creature. Example: contacts to
            // its left and below give (1,0) + (0,1), which normalizes to (0.707, 0.707).
            for (int a = 0; a < contactCount; a++)
            {
                if (contactRigid[a].collider.gameObject.layer.Equals(objectRigidLayer))
                {
                    tmp += (new Vector3(trans.position.x, trans.position.y, 0f) - new Vector3(contactRigid[a].point.x, contactRigid[a].point.y, 0f)).normalized;
                }
            }

            dir = tmp.normalized;

            yield return new WaitForFixedUpdate();
        }

        // No contacts left, so the body returns to the kinematic trigger state used while
        // wandering.
        rigidColl.isTrigger = true;
        rigid.bodyType = RigidbodyType2D.Kinematic;
        triggerCor = null;
    }

    /// <summary>Ends TriggerEnterCor's push-out as it would end, for a live switched off while it runs.</summary>
    protected void EndTriggerEnter()
    {
        // Same reset as the end of TriggerEnterCor, so triggerCor is null and a later overlap can
        // start a new push-out.
        rigidColl.isTrigger = true;
        rigid.bodyType = RigidbodyType2D.Kinematic;
        triggerCor = null;
    }
    /// <summary>
    /// Does nothing here; subclasses can override it to react to a contact passed from
    /// TouchUpFinish.
    /// </summary>
    public override void ContactEvent(ThingKind param)
    {
    }
}
