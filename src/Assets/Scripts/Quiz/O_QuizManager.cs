/*
 * Reacts to HAPPEN_INTERACTION notifications. Each one plays the interaction sound, and one whose
 * QuizType value equals the user's current quiz progress marks the quiz complete and requests an
 * achievement check.
 */
using UnityEngine;
using NorvelixLibrary;

public class O_QuizManager : MonoBehaviour
{
    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.HAPPEN_INTERACTION, OnEvent);
    }
    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.HAPPEN_INTERACTION: OnHappenInteraction((QuizType)param); break;

            default:
                break;
        }
    }

    private void Start()
    {
        InitEventListener();
    }

    private void OnHappenInteraction(QuizType param)
    {
        M_SoundManager.Instance.interaction.Play();
        var nowQuizIndex = M_DataManager.Instance.dbUser.nowQuizProgress;
        // An interaction counts only while progress sits at its value; MERG_FISH_EGG also shows a
        // localized message first.
        if ((int)param == nowQuizIndex)
        {
            if (param == QuizType.MERG_FISH_EGG)
            {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트15"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
            }
            M_DataManager.Instance.OnUpdateIsNowQuizComplete(true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this, null);
        }
    }
}
