/*
 * Switches a set of UI objects between a locked and an unlocked look, depending on whether the
 * home tree level has reached VarList.riverUnlockLevel (15). Start applies the state for the saved
 * level and subscribes to LEVEL_UP, after which a level-up can only unlock. Locking shows
 * inactiveObject, hides activeObject and greys every image and text, making them fully transparent
 * while the first quiz is still open; unlocking reverses the objects and sets the colours to
 * white.
 */
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using UnityEngine;
using UnityEngine.UI;

public class UI_UnlockRiverLevelPanel : MonoBehaviour
{
    public GameObject[] inactiveObject;
    public GameObject[] activeObject;
    public Image[] images;
    public Text[] texts;

    void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_UP, OnEvent);
    }

    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.LEVEL_UP:
                OnLevelUp();
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        InitEventListener();

        ActiveControl((M_DataManager.Instance.dbUser.nowHomeTreeLevel >= VarList.riverUnlockLevel));
    }

    void OnLevelUp()
    {
        // Uses == rather than >=, so only the level-up that lands exactly on the unlock level
        // unlocks; later level-ups change nothing here, because Start already handled saved levels
        // at or above it.
        if(M_DataManager.Instance.dbUser.nowHomeTreeLevel == VarList.riverUnlockLevel)
        {
            ActiveControl(true);
        }
    }

    public void ActiveControl(bool tmpIsActive)
    {
        if(tmpIsActive == false)
        {
            for (int i = 0; i < activeObject.Length; i++)
            {
                activeObject[i].SetActive(false);
            }
            for (int i = 0; i < inactiveObject.Length; i++)
            {
                inactiveObject[i].SetActive(true);
            }

            // True only before the first quiz is finished: progress is still 0 and its completion
            // flag is not set.
            bool tmpIsFirstQuest = (M_DataManager.Instance.dbUser.nowQuizProgress == 0 && (M_DataManager.Instance.dbUser.isNowQuizComplete == false));

            for (int i = 0; i < images.Length; i++)
            {
                if(tmpIsFirstQuest)
                {
                    // Keeps the grey colour but sets alpha to 0, so locked images stay invisible
                    // until the first quiz is done; texts below follow the same rule.
                    images[i].color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0);
                }
                else
                {
                    images[i].color = Color.gray;
                }
                
            }

            for (int i = 0; i < texts.Length; i++)
            {
                if (tmpIsFirstQuest)
                {
                    texts[i].color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0);
                }
                else
                {
                    texts[i].color = Color.gray;
                }
            }
        }
        else
        {
            for (int i = 0; i < activeObject.Length; i++)
            {
                activeObject[i].SetActive(true);
            }
            for (int i = 0; i < inactiveObject.Length; i++)
            {
                inactiveObject[i].SetActive(false);
            }

            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.white;
            }

            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].color = Color.white;
            }
        }
    }
}
