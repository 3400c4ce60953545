/*
 * Tracks a placed object's range trigger: whether it overlaps other range colliders and whether it
 * sits on ground or river. The results go into the parent P_Object's overlap counter and
 * isOnProperLayer flag, and the parent is then asked to recolor. Each instance sits in
 * O_GameFlow's shared list while enabled. A BASIC collider counts as properly placed on ground and
 * a RIVER one on river. Every trigger enter or exit posts an event so the edit-complete button can
 * refresh.
 */
using UnityEngine;
using NorvelixLibrary;
using NorvelixLibrary.EnumList;

public class O_SetRangCollider : MonoBehaviour
{
    public P_Object thisObject;
    public Collider2D coll;
    public SetRangeColliderType setRangeColliderType;
    int setRangeColliderLayer;
    int groundLayer;
    int riverLayer;

    /// <summary>
    /// True after each enable until the first trigger on the opposite layer (river for BASIC,
    /// ground for RIVER). Only that first opposite-layer trigger changes isOnProperLayer; later
    /// ones leave the flag as it is.
    /// </summary>
    bool isCreate;

    void OnEnable()
    {
        isCreate = true;

        if (!O_GameFlow.SetRangeColliderList.Contains(this))
        {
            O_GameFlow.SetRangeColliderList.Add(this);
        }
    }

    void OnDisable()
    {
        if (O_GameFlow.SetRangeColliderList.Contains(this))
        {
            O_GameFlow.SetRangeColliderList.Remove(this);
        }
    }

    void Awake()
    {
        setRangeColliderLayer = LayerMask.NameToLayer("SetRangeCollider");
        groundLayer = LayerMask.NameToLayer("Ground");
        riverLayer = LayerMask.NameToLayer("River");

        // Needs a parent carrying P_Object, which holds the overlap count and placement flag that
        // this script updates.
        thisObject = transform.parent.GetComponent<P_Object>();
        coll = GetComponent<Collider2D>();
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer.Equals(setRangeColliderLayer))
        {
            // A counter rather than a flag, so several overlapping range colliders each add one
            // and each exit removes one.
            thisObject.overlapObject++;
            thisObject.SetColor();
        }
        else if (col.gameObject.layer.Equals(groundLayer))
        {
            if (setRangeColliderType == SetRangeColliderType.BASIC)
            {
                thisObject.isOnProperLayer = true;
            }
            else if (isCreate && setRangeColliderType == SetRangeColliderType.RIVER)
            {
                isCreate = false;
                thisObject.isOnProperLayer = false;
            }
            thisObject.SetColor();

        }
        else if (col.gameObject.layer.Equals(riverLayer))
        {
            if (isCreate && setRangeColliderType == SetRangeColliderType.BASIC)
            {
                isCreate = false;
                thisObject.isOnProperLayer = false;
            }
            else if (setRangeColliderType == SetRangeColliderType.RIVER)
            {
                thisObject.isOnProperLayer = true;
            }
            thisObject.SetColor();
        }

        // Posted for every trigger enter, including colliders on layers none of the branches above
        // handle.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_EDIT_COMPLETE_BUTTON, this, null);
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer.Equals(setRangeColliderLayer))
        {
            thisObject.overlapObject--;
            thisObject.SetColor();
        }
        else if (col.gameObject.layer.Equals(groundLayer))
        {
            if (setRangeColliderType == SetRangeColliderType.BASIC)
            {
                thisObject.isOnProperLayer = false;
            }
            else if (isCreate && setRangeColliderType == SetRangeColliderType.RIVER)
            {
                isCreate = false;
                thisObject.isOnProperLayer = true;
            }
            thisObject.SetColor();
        }
        else if (col.gameObject.layer.Equals(riverLayer))
        {
            if (isCreate && setRangeColliderType == SetRangeColliderType.BASIC)
            {
                isCreate = false;
                thisObject.isOnProperLayer = true;
            }
            else if (setRangeColliderType == SetRangeColliderType.RIVER)
            {
                thisObject.isOnProperLayer = false;
            }
            thisObject.SetColor();
        }

        // Same notification on exit, so the button state follows every overlap and placement
        // change.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_EDIT_COMPLETE_BUTTON, this, null);
    }
}
