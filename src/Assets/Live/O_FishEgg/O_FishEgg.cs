/*
 * A fish egg creature that first travels along a DOTween path and then settles into the river as a
 * moving, coin-producing creature. DoStart darkens and fades in child 3, locks movement and touch,
 * and restarts the path. DoFisnish re-enables the collider, coins, touch and drifting, and starts
 * a bobbing loop on child 3. The event listeners and the counter notifications added in OnEnable
 * are undone in OnDisable. The edit-mode and touch handlers fade, hide or restore the sprite,
 * follow icon and emotion bubble.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using NorvelixLibrary.EnumList;
using System.Collections.Generic;

public class O_FishEgg : P_Live
{
    /// <summary>
    /// Its tween's playing state decides how visuals come back when edit mode ends, and DoStart
    /// restarts it from the beginning.
    /// </summary>
    public DOTweenPath path;
    /// <summary>
    /// Set by FirstDiscoveryFishEgg and cleared by DoFisnish, so the first-discovery finish
    /// notifications are posted only after DoStart has triggered a first discovery.
    /// </summary>
    private bool isNowFirstDiscovery;

    /// <summary>
    /// A true param fades the sprite, follow icon and bubble to 0 over 0.5 s, and false fades them
    /// back. Each DOKill stops the opposite fade if the mode is toggled again mid-tween.
    /// </summary>
    protected override void OnEditModeChange(bool param)
    {
        if (param == true)
        {
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0f, 0.5f);
            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(0f, 0.5f);
            }
            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();
                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(0f, 0.5f);
                emotionBubbleScript.emotionRenderer.DOFade(0f, 0.5f);
            }
        }
        else
        {
            liveRigidScript.TouchUp();
            spriteRenderer.DOKill();

            // While the path is still playing, only the alpha returns, to 0.4, the same value
            // DoStart fades child 3 to. Once the path has stopped, the full river tint is restored
            // instead.
            if(path.tween.IsPlaying() == true)
            {
                spriteRenderer.DOFade(0.4f, 0.5f);
            }
            else
            {
                spriteRenderer.DOColor(VarList.inRiverColor, 0.5f);
            }

            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(1f, 0.5f);
            }
            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();
                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(1f, 0.5f);
                emotionBubbleScript.emotionRenderer.DOFade(1f, 0.5f);
            }
        }
    }

    /// <summary>
    /// Mirrors the edit-mode switch with zero-duration fades, so the visuals snap into place at
    /// init. In NORMAL state only the alpha of inRiverColor is applied. Any other state leaves the
    /// visuals untouched.
    /// </summary>
    public override void SetFadeInEditWhenInit()
    {
        if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
        {
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0f, 0f);
            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(0f, 0f);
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
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(VarList.inRiverColor.a, 0f);
            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(1f, 0f);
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

    public override void OnEnable()
    {
        liveRigidScript.TouchUp();
        // Stays false until DoFisnish marks the egg as living in the river.
        controlPosZ.isRiverLive = false;
        M_EventManager.Instance.AddListener(EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.ADD_MERGE_MANAGER, this, this);
        // Paired with the -1 sent from OnDisable, so the fish count stays balanced across enable
        // and disable cycles.
        M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_FISH_COUNT, this, 1);

        // SetNowContactObject is overridden empty below, so this call does nothing for the egg.
        SetNowContactObject();
    }

    public override void OnDisable()
    {
        rigidColl.gameObject.SetActive(false);
        spriteRenderer.DOKill();
        spriteRenderer.DOFade(0f, 0f);
        M_EventManager.Instance.RemoveListener(EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.RemoveListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.RemoveListener(EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);
        // The coin rate is reversed only if initialization finished. The amount uses integer
        // division, e.g. gainCoinAmount 10 with createCoinTime 3 sends -3.
        if(isInitComplete == true)
        {
            StopAllCoroutines();
            M_EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, -(gainCoinAmount / (int)createCoinTime));
        }
        M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_MERGE_MANAGER, this, this);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_FISH_COUNT, this, -1);
        isInitComplete = false;
        EndTriggerEnter();
        // Deactivating and nulling the icon and bubble makes the later null checks skip them until
        // new ones are assigned.
        if (followIcon != null)
        {
            followIcon.gameObject.SetActive(false);
            followIcon = null;
        }
        if(emotionBubble != null)
        {
            emotionBubble.gameObject.SetActive(false);
            emotionBubble = null;
        }
    }

    protected override void Update()
    {
        if (isMovePossible == true)
        {
            // Movement per frame is dir * deltaTime * moveSpeed, e.g. dir (0,-1), speed 2 and
            // deltaTime 0.02 move it 0.04 units down.
            trans.position += dir * Time.deltaTime * moveSpeed;
            SetMoveRange();
            ControlNowSelect(false);
        }
    }

    public void DoStart()
    {
        isMovePossible = false;
        // Child 3 starts dark gray at zero alpha and fades to 0.4 over 0.5 s. Movement and touch
        // stay off until DoFisnish turns them back on.
        transform.GetChild(3).GetComponent<SpriteRenderer>().color = new Color(0.12f, 0.12f, 0.12f, 0f);
        touchColl.enabled = false;
        transform.GetChild(3).GetComponent<SpriteRenderer>().DOFade(0.4f, 0.5f);
        path.DORestart();

        // The stored flag is updated before the coroutine starts, so this branch runs only while
        // isFirstRiverOpen is still true.
        if(M_DataManager.Instance.dbUser.isFirstRiverOpen == true)
        {
            M_DataManager.Instance.OnUpdateIsFirstRiverOpen();
            StartCoroutine(FirstDiscoveryFishEgg());
        }
    }

    public IEnumerator FirstDiscoveryFishEgg ()
    {
        isNowFirstDiscovery = true;
        yield return new WaitForSeconds(1.0f);
        // Posts the egg's transform one second after the path starts.
        M_EventManager.Instance.PostNotification(EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG, this, trans);
    }

    public IEnumerator SetDirFishEgg()
    {
        yield return null;
        // Waits one frame before picking a direction. x comes from -1..1 and y from -2..0, so
        // after normalizing the egg never heads upward; e.g. (1,-1) becomes about (0.707,-0.707).
        dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-2f, 0f), 0f).normalized; 
    }

    public void DoFisnish()
    {
        if(isNowFirstDiscovery == true)
        {
            isNowFirstDiscovery = false;
            M_EventManager.Instance.PostNotification(EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG_FINISH, this);
            M_EventManager.Instance.PostNotification(EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, this, new KeyValuePair<LiveType, int>(LiveType.FISH, 0));
        }

        rigidColl.gameObject.SetActive(true);

        // Stopping the previous coin coroutine keeps only one coin loop running if DoFisnish is
        // called again.
        if (coinCor != null)
        {
            StopCoroutine(coinCor);
        }
        coinCor = StartCoroutine(CreateCoinCor());

        controlPosZ.isRiverLive = true;
        // The new direction is applied a frame later, while isMovePossible is already true, so the
        // first frame moves along the previous dir.
        StartCoroutine(SetDirFishEgg());
        isMovePossible = true;
        touchColl.enabled = true;
        spriteRenderer.DOKill();
        spriteRenderer.DOColor(VarList.inRiverColor, 1.0f);
        // The local position is reset before starting the endless yoyo, so the bob always spans 0
        // to 0.3 regardless of where a previous loop left off.
        transform.GetChild(3).localPosition = Vector3.zero;
        transform.GetChild(3).DOLocalMoveY(0.3f, Random.Range(1f, 2f)).SetLoops(-1, LoopType.Yoyo);//떠오르는 모션
    }

    protected override void SetNowContactObject()
    {
    }

    public override void SetImageDirection()
    {
    }

    /// <summary>
    /// On a contact object, the position is saved and the egg heads downward within ±45° of
    /// straight down. Timers reset, and ContactEvent runs only when liveOrObject is not -1.
    /// </summary>
    public override void TouchUpFinish(bool tmpIsContactObject)
    {
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_WATER_EFFECT, this, trans.position);

        if(tmpIsContactObject == true)
        {
            M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);
            dir = Quaternion.Euler(0, 0, Random.Range(-45, 45)) * Vector2.down.normalized;
        }
        else
        {
            SetNowContactObject();
        }

        spriteRenderer.color = VarList.inRiverColor;
        ControlNowSelect(false);
        isMovePossible = true;
        breakTimer = 0f;
        moveTimer = 0f;

        if (nowContactThingKind.liveOrObject != -1)
        {
            ContactEvent(nowContactThingKind);
        }
    }

    /// <summary>
    /// While held, the collider becomes a trigger and the body kinematic, and movement stops. The
    /// icon and bubble are dropped, and the sprite turns white until TouchUpFinish restores the
    /// river color.
    /// </summary>
    public override void TouchDown()
    {
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_WATER_EFFECT, this, trans.position);

        if (followIcon != null)
        {
            followIcon.gameObject.SetActive(false);
            followIcon = null;
        }
        if(emotionBubble != null)
        {
            emotionBubble.gameObject.SetActive(false);
            emotionBubble = null;
        }
        
        spriteRenderer.color = Color.white;
        isNowHappyTime = false;
        rigidColl.isTrigger = true;
        rigid.bodyType = RigidbodyType2D.Kinematic;
        isMovePossible = false;
        ControlNowSelect(true);
        liveRigidScript.TouchDown();
    }
}
