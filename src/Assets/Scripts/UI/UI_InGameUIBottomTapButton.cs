/*
 * Shows a bottom tab button as selected or not: selecting swaps the back image to the active
 * sprite and presses every linked swap-image object, and deselecting restores the inactive sprite
 * and releases them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_InGameUIBottomTapButton : P_TapButton
{
    public UI_InGameUISwapImageButtonPress[] pressDownObject;

    public Sprite activeSprite;
    public Sprite inactiveSprite;

    public Image backImage;

    public override void SelectControl(bool tmpIsSelect)
    {
        // Camera zoom is reported as not possible on every call, whether the tab is being selected
        // or deselected.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        if (tmpIsSelect)
        {
            isSelect = true;
            backImage.sprite = activeSprite;
            for (int i = 0; i < pressDownObject.Length; i++)
            {
                pressDownObject[i].PressControl(true);
            }
        }
        else
        {
            isSelect = false;
            backImage.sprite = inactiveSprite;
            for (int i = 0; i < pressDownObject.Length; i++)
            {
                pressDownObject[i].PressControl(false);
            }
        }
    }
}
