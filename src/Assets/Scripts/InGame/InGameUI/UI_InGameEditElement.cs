/*
 * Shows one edit-panel inventory slot: a thumbnail scaled into a square, the count of owned copies
 * not yet placed, and a "new" badge. Clicking places one copy at the centre of the screen and
 * refreshes the count. The parent must call Init before the other methods, because they index
 * dbUser arrays by objectIndex.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGameEditElement : MonoBehaviour
{
    public GameObject newObject;
    public Image editElementImage;
    public Text editElementCountText;
    public Button editButton;
    /// <summary>
    /// A value of -1 means Init has not run yet.
    /// </summary>
    int objectIndex = -1;


    M_DataManager dataManager;

    void Awake()
    {
        dataManager = M_DataManager.Instance;
    }

    private void OnEnable()
    {
        // Before Init, there is no index to read the badge flag with, so the badge is left as is.
        if (objectIndex != -1)
        {
            if (dataManager.dbUser.isShouldShowNewObject[objectIndex])
            {
                newObject.SetActive(dataManager.dbUser.isShouldShowNewObject[objectIndex]);
            }
            else
            {
                newObject.SetActive(dataManager.dbUser.isShouldShowNewObject[objectIndex]);
            }
        }
    }

    /// <summary>
    /// Scales the thumbnail so its longer side equals editThumbnailSize and keeps its aspect ratio;
    /// with size 100, a 50×200 sprite becomes 25×100.
    /// </summary>
    public void Init(Sprite tmpImage, int tmpobjectIndex)
    {
        if(tmpImage.textureRect.height > tmpImage.textureRect.width)
        {
            editElementImage.rectTransform.sizeDelta = new Vector2(VarList.editThumbnailSize*tmpImage.textureRect.width/ tmpImage.textureRect.height, VarList.editThumbnailSize);

        }else
        {
            editElementImage.rectTransform.sizeDelta = new Vector2(VarList.editThumbnailSize, VarList.editThumbnailSize * tmpImage.textureRect.height / tmpImage.textureRect.width);
        }

        objectIndex = tmpobjectIndex;

        editElementImage.sprite = tmpImage;
        UpdateInfo();
    }

    public void UpdateInfo()
    {

        int tmpActiveCount = dataManager.dbUser.nowActiveObjectCount[objectIndex];
        int tmpAllCount = dataManager.dbUser.nowObjectCount[objectIndex];

        // Copies still available to place equal owned minus already active; for example, 5 owned
        // with 3 placed shows 2.
        int tmpRemainCount = tmpAllCount - tmpActiveCount;

        editElementCountText.text = (tmpAllCount - tmpActiveCount).ToString();

        if (tmpRemainCount.Equals(0))
        {
            editButton.interactable = false;
            // With nothing left to place, the button is disabled and the image is set to half
            // alpha at once, since the duration is 0.
            editElementImage.DOFade(0.5f, 0);

        }
        else
        {
            editButton.interactable = true;
            editElementImage.DOFade(1f, 0);
        }

    }

    public void ClickActive()
    {
        newObject.SetActive(false);
        // Clears the new-object badge for the whole objectType of this entry, not just this slot.
        dataManager.OnUpdateIsShouldShowNewObjectType(dataManager.objectInfo[objectIndex].objectType, false);

        M_SoundManager.Instance.objectSet.Play();

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);

        dataManager.OnUpdateNowActiveObject(objectIndex, Vector3.zero);
        // Takes the world point at the viewport centre and forces z to 0 so the object sits on the
        // play plane.
        Vector3 tmpCreatePos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
        tmpCreatePos = new Vector3(tmpCreatePos.x, tmpCreatePos.y, 0);
        // Passes nowActiveObject.Count - 1, the last active entry after OnUpdateNowActiveObject
        // has run, as the new object's slot.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CREATE_OBJECT, this, new CreateObject(dataManager.dbUser.nowActiveObject.Count - 1, objectIndex, tmpCreatePos, 0, false));
        UpdateInfo();
    }




}
