/*
 * Shows one thumbnail in the encyclopedia grid. It takes its entry index from its sibling
 * position, so its place among the parent's children must match the order of liveInfo and
 * isShouldShowNewLive. Init sets the sprite and type, and UpdateSetActiveElement switches between
 * full colour and a dim, disabled silhouette. ClickShowBook opens the entry and clears its new
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameBookPanelElement : MonoBehaviour
{
    public Image bookAnimalImage;
    public Button bookElementButton;
    public bool isActive;
    private LiveType liveType;
    public GameObject newImage;

    private void OnEnable()
    {
        // Re-reads the new flag each time the element is shown.
        newImage.SetActive(M_DataManager.Instance.dbUser.isShouldShowNewLive[liveType][transform.GetSiblingIndex()]);
    }

    public void Init(Sprite tmpImage, LiveType tmpLiveType)
    {
        // Only fish sprites are resized. The longer side is fitted to bookThumbnailSize and the
        // other is scaled by the ratio, so a 200×100 texture becomes size × size/2.
        if (tmpLiveType == LiveType.FISH)
        {
            if (tmpImage.textureRect.height > tmpImage.textureRect.width)
            {
                bookAnimalImage.rectTransform.sizeDelta = new Vector2(VarList.bookThumbnailSize * (tmpImage.textureRect.width / tmpImage.textureRect.height), VarList.bookThumbnailSize);
            }
            else
            {
                bookAnimalImage.rectTransform.sizeDelta = new Vector2(VarList.bookThumbnailSize, VarList.bookThumbnailSize * (tmpImage.textureRect.height / tmpImage.textureRect.width));
            }
        }

        bookAnimalImage.sprite = tmpImage;
        // liveType must be set before the new flag is read below.
        liveType = tmpLiveType;
        newImage.SetActive(M_DataManager.Instance.dbUser.isShouldShowNewLive[liveType][transform.GetSiblingIndex()]);
    }

    public void UpdateSetActiveElement(bool tmpIsActive)
    {
        if (tmpIsActive)
        {
            isActive = true;
            bookAnimalImage.color = new Color(1, 1, 1, 1);
            bookElementButton.interactable = true;
        }
        else
        {
            isActive = false;
            // Undiscovered entries render as a black, 30% opaque silhouette with the button
            // disabled.
            bookAnimalImage.color = new Color(0, 0, 0, 0.3f);
            bookElementButton.interactable = false;
        }
    }

    public void ClickShowBook()
    {
        if (isActive)
        {
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CLICK_SHOW_BOOK, this, M_DataManager.Instance.liveInfo[liveType][transform.GetSiblingIndex()]);

            // The flag is cleared in saved data and in the view together. CHECK_NEW_BOOK is then
            // posted so listeners can recount.
            if (newImage.activeSelf)
            {
                M_DataManager.Instance.OnUpdateIsShouldShowNewLive(liveType, transform.GetSiblingIndex(), false);
                newImage.SetActive(false);
            }

            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CHECK_NEW_BOOK, this, null);
        }
    }
}
