/*
 * Keeps the "new" badges for achievements and the quiz in step with game state. On Start and on
 * each CHECK_NEW_ACHIEVEMENT event, it shows the daily, regular and quiz badges from their own
 * conditions. The main badge is shown when any one of those three conditions holds.
 */
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using UnityEngine;

public class UI_AchievementNewControl : MonoBehaviour
{
    public GameObject mainAchievementNewImage;
    public GameObject quizNewImage;
    public GameObject achievementNewImage;
    public GameObject dayAchievementNewImage;

    public UI_InGameAchievementPanelParent dayAchievement;
    public UI_InGameAchievementPanelParent achievement;


    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.CHECK_NEW_ACHIEVEMENT:
                OnCheckNewAchievement();
                break;
        }
    }

    private void Start()
    {
        InitEventListener();
        // Refreshes once right away so the badges are correct before the first event arrives.
        OnCheckNewAchievement();
    }

    public void OnCheckNewAchievement()
    {
        dayAchievementNewImage.SetActive(dayAchievement.IsNew());
        achievementNewImage.SetActive(achievement.IsNew());
        // The quiz badge follows isNowQuizComplete, read straight from the user's stored data.
        quizNewImage.SetActive(M_DataManager.Instance.dbUser.isNowQuizComplete);

        mainAchievementNewImage.SetActive(dayAchievement.IsNew() || achievement.IsNew() || M_DataManager.Instance.dbUser.isNowQuizComplete);
    }
}
