/*
 * Moves a button's image down by pressAmount while pressed and back to its starting height on
 * release. The start is read once in Awake, and when a button is linked the move happens only
 * while it is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGameUISwapImageButtonPress : MonoBehaviour {
    
    public Button connectButton;

    private float firstPosY;
    public float pressAmount;
    

    private void Awake()
    {
        // Recorded once, so later position changes in the editor or by layout are not picked up.
        firstPosY = transform.localPosition.y;
    }


    public void PressControl(bool isActive)
    {
        if(connectButton != null)
        {
            // A linked button that is not interactable leaves the image where it is, for press and
            // release alike.
            if (connectButton.interactable)
            {
                float tmpPosY = 0f;
                if (isActive)
                {
                    // Example: firstPosY 10 and pressAmount 4 put the image at 6 while pressed.
                    tmpPosY = firstPosY - pressAmount;

                }
                else
                {
                    tmpPosY = firstPosY;
                }

                transform.localPosition = new Vector3(transform.localPosition.x, tmpPosY, transform.localPosition.z);
            }
        }
        else
        {
            float tmpPosY = 0f;
            if (isActive)
            {
                tmpPosY = firstPosY - pressAmount;

            }
            else
            {
                tmpPosY = firstPosY;
            }

            transform.localPosition = new Vector3(transform.localPosition.x, tmpPosY, transform.localPosition.z);
        }

       
    }


}
