/*
 * A placeable room object that tints its sprites to match the game state and announces itself to
 * an object manager through events. OnEnable subscribes to the edit-mode and active-mode events
 * and posts ADD_SET_OBJECT_MANAGER, and OnDisable undoes all three. InitInfo copies the object's
 * data and, for objects that are not first-loaded, makes the object the current selection and
 * shows its remove button. TouchDown hides that button while pressed, and TouchUp shows it again
 * at the anchor's current position.
 */
using System.Collections;
using System.Collections.Generic;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using DG.Tweening;
using UnityEngine;

public class P_Object : P_Thing
{
    [HideInInspector]
    [System.NonSerialized]
    public Transform trans;

    [HideInInspector]
    [System.NonSerialized]
    public int index;

    [HideInInspector]
    [System.NonSerialized]
    public int objectIndex;

    [HideInInspector]
    [System.NonSerialized]
    public bool isNowSelect;

    [System.NonSerialized]
    public int overlapObject;

    [System.NonSerialized]
    public bool isOnProperLayer = true;

    [System.NonSerialized]
    public bool isPossibleRotate;

    [System.NonSerialized]
    public int direction;

    [System.NonSerialized]
    public float happyEffect;

    public SpriteRenderer[] spriteRenderer;

    public SpriteRenderer[] shadowSprite;

    protected O_ControlPosZ controlPosZ;
    protected Transform removeButtonPos;

    protected bool isNowPressDown;

    protected ObjectType objectType;

    public virtual void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.EDIT_MODE_CHANGE:
                OnEditModeChange((bool)param);
                break;
            case EVENT_TYPE.OBJECT_ACTIVE_MODE:
                OnObjectActiveMode((bool)param);
                break;
        }
    }

    private IEnumerator Start()
    {
        yield return null; //1프레임 이후에 O_GameFlow.instance 에 접근해야 함
        // The stored active-mode flag is applied on load only in NORMAL state, and in other states
        // the sprites keep their alpha.
        if(O_GameFlow.Instance.nowGameState==GameState.NORMAL)
        {
            OnObjectActiveMode(M_DataManager.Instance.dbUser.isNowObjectActiveModeOn);
        }
    }
    /// <summary>
    /// DOKill stops any running tween on each renderer before the 0.2s fade, so an older fade
    /// cannot keep changing the alpha. True fades sprites and shadows to opaque, and false fades
    /// them to their separate VarList alphas.
    /// </summary>
    public virtual void OnObjectActiveMode(bool param)
    {
        if (param)
        {
            for (int i = 0; i < spriteRenderer.Length; i++)
            {
                spriteRenderer[i].DOKill();
                spriteRenderer[i].DOFade(1f, 0.2f);
            }

            for (int i = 0; i < shadowSprite.Length; i++)
            {
                shadowSprite[i].DOKill();
                shadowSprite[i].DOFade(1f, 0.2f);
            }
        }
        else
        {
            for (int i = 0; i < spriteRenderer.Length; i++)
            {
                spriteRenderer[i].DOKill();
                spriteRenderer[i].DOFade(VarList.activeModeOffObjectAlpah, 0.2f);
            }

            for (int i = 0; i < shadowSprite.Length; i++)
            {
                shadowSprite[i].DOKill();
                shadowSprite[i].DOFade(VarList.activeModeOffObjectShadowAlpah, 0.2f);
            }

        }
    }

    /// <summary>
    /// Both branches zero overlapObject before SetColor, so a stale overlap count cannot leave the
    /// object red. When param is false, the object's current position is also stored in the data
    /// manager under `index`.
    /// </summary>
    public void OnEditModeChange(bool param)
    {
        if (param)
        {
            isNowSelect = false;
            isNowPressDown = false;
            overlapObject = 0;
            SetColor();
        }
        else
        {
            isNowPressDown = true;
            overlapObject = 0;
            SetColor();
            M_DataManager.Instance.OnUpdateNowActiveObjectPos(index, trans.position);
        }
    }

    public virtual void OnEnable()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.ADD_SET_OBJECT_MANAGER, this, this);
        M_EventManager.Instance.AddListener(EVENT_TYPE.OBJECT_ACTIVE_MODE, OnEvent);
        // This relies on Awake having already cached controlPosZ, because Awake runs before
        // OnEnable on the same object.
        ControlZ(false);
    }

    public virtual void OnDisable()
    {
        M_EventManager.Instance.RemoveListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_SET_OBJECT_MANAGER, this, this);
        M_EventManager.Instance.RemoveListener(EVENT_TYPE.OBJECT_ACTIVE_MODE, OnEvent);
    }

    public virtual void ControlZ(bool tmpIsSelect)
    {
        controlPosZ.ControlNowSelect(tmpIsSelect);
    }

    public virtual void ControlNowSelect(bool isNowSelectEnter)
    {
        isNowSelect = isNowSelectEnter;
        controlPosZ.ControlNowSelect(isNowSelectEnter);
        SetColor();
    }

    /// <summary>
    /// Selected in EDIT gives opaque white, or opaque red when overlapObject is not 0 or the layer
    /// flag is false. NORMAL gives white at alpha 1 or the active-mode-off alpha. Any other case,
    /// such as an unselected object in EDIT, gives white or red at editObjectAlpah. For example, a
    /// selected object in EDIT with overlapObject 2 turns opaque red.
    /// </summary>
    public void SetColor()
    {
        Color tmpColor = Color.white;
        if (isNowSelect && O_GameFlow.Instance.nowGameState==GameState.EDIT)
        {
            if (overlapObject == 0 && isOnProperLayer)
            {
                tmpColor = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                tmpColor = new Color(1f, 0f, 0f, 1f);
            }
        }
        else if (O_GameFlow.Instance.nowGameState==GameState.NORMAL)
        {
            if (O_GameFlow.Instance.isNowObjectActiveModeOn)
            {
                tmpColor = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                tmpColor = new Color(1f, 1f, 1f, VarList.activeModeOffObjectAlpah);
            }
        }
        else
        {
            if (overlapObject == 0 && isOnProperLayer)
            {
                tmpColor = new Color(1f, 1f, 1f, VarList.editObjectAlpah);
            }
            else
            {
                tmpColor = new Color(1f, 0f, 0f, VarList.editObjectAlpah);
            }
        }

        // Only spriteRenderer is tinted, so shadowSprite keeps whatever alpha OnObjectActiveMode
        // last set.
        for (int i = 0; i < spriteRenderer.Length; i++)
        {
            spriteRenderer[i].DOKill();
            spriteRenderer[i].DOColor(tmpColor, 0.2f);
        }
    }

    public virtual void InitInfo(J_ObjectInfo tmpObjectInfo, int tmpIndex, bool tmpIsFirstLoad, int tmpDirection)
    {//tmpIsFirstLoad는 방에 처음부터 존재하는 가구인 경우이다
        // The object starts selected here, before any of its data is copied in.
        ControlNowSelect(true);
        isPossibleRotate = tmpObjectInfo.isPossibleRotate;
        direction = tmpDirection;
        objectType = tmpObjectInfo.objectType;
        index = tmpIndex;
        objectIndex = tmpObjectInfo.objectIndex;
        happyEffect = tmpObjectInfo.happyEffect;
        // For placed objects, the object becomes the current selection and the remove button
        // appears at the first child's position.
        if (!tmpIsFirstLoad)
        {
            M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_NOW_SELECT_OBJECT, this, this);
            M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE, this, new RemoveObject(this, removeButtonPos.position));
        }
        thingKind = new ThingKind(1, 0, objectIndex);
    }

    private void Awake()
    {
        trans = transform;
        // The first child must exist, because its position anchors the remove button.
        removeButtonPos = trans.GetChild(0);
        controlPosZ = GetComponent<O_ControlPosZ>();
    }

    public virtual void TouchDown()
    {
        isNowPressDown = true;
        M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);
        ControlNowSelect(true);
    }

    /// <summary>
    /// TouchUp reposts the selection and places the remove button at the anchor's position after
    /// the drag.
    /// </summary>
    public virtual void TouchUp()
    {
        isNowPressDown = false;
        M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_NOW_SELECT_OBJECT, this, this);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE, this, new RemoveObject(this, removeButtonPos.position));
    }

    public override void ContactEvent(ThingKind param)
    {
    }
}
