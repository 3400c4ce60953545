/*
 * Shows one "new" badge per book category and a main badge when any category has something new.
 * The check runs on each CHECK_NEW_BOOK event and again whenever this object is disabled. Start
 * only registers the listener and does not refresh.
 */
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using UnityEngine;

public class UI_BookNewControl : MonoBehaviour
{
    public GameObject mainBookNewImage;
    /// <summary>
    /// Parallel to newImageTypeOrder: bookTypeNewImage[i] is the badge for newImageTypeOrder[i], so
    /// this array needs at least as many entries.
    /// </summary>
    public GameObject[] bookTypeNewImage;

    public LiveType[] newImageTypeOrder;
    private void Start()
    {
        InitEventListener();
    }

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.CHECK_NEW_BOOK, OnEvent);
    }

    private void OnDisable()
    {
        OnCheckNewBook();
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.CHECK_NEW_BOOK:
                OnCheckNewBook();
                break;
        }
    }
    private void OnCheckNewBook()
    {
        // Stays false only if no category in newImageTypeOrder has something new, and false is
        // also the result when that array is empty.
        bool tmpMainShow = false;
        for(int i=0;i<newImageTypeOrder.Length;i++)
        {
            bool tmpTypeShow = M_DataManager.Instance.GetExistShouldShowNewType(newImageTypeOrder[i]);
            bookTypeNewImage[i].SetActive(tmpTypeShow);
            if(tmpTypeShow)
            {
                tmpMainShow = true;
            }
        }

        mainBookNewImage.SetActive(tmpMainShow);
    }
}
