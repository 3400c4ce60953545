/*
 * Handles two contacts. ThingKind(1, 0, 1) at quiz progress 12 or more resets its timers and picks
 * one of two outcomes at even odds. ThingKind(0, 0, 16) at progress 19 or more resets its timers
 * and shows a happy bubble.
 */
using UnityEngine;
using NorvelixLibrary;

public class O_0_0_10 : P_Live {
    public override void ContactEvent(ThingKind param) {        
        if(param == new ThingKind(1, 0, 1) && M_DataManager.Instance.dbUser.nowQuizProgress >= 12) {
            moveTimer = moveTime;
            breakTimer = -2;
            
            // Random.Range with int bounds excludes the max, so it returns 0 or 1. Only the 0
            // outcome posts HAPPEN_INTERACTION, so the quiz interaction is posted on about half of
            // these contacts.
            if(Random.Range(0, 2).Equals(0)) {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트12_1"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.HAPPY, 3.0f, emotionPivot, this));
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_10__1_0_1);
            } else {
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트12_2"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.DIFFICULT, 3.0f, emotionPivot, this));
            }
        } else if(param == new ThingKind(0, 0, 16) && M_DataManager.Instance.dbUser.nowQuizProgress >= 19) {
            moveTimer = moveTime;
            breakTimer = -2;

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.HAPPY, 3.0f, emotionPivot, this));
        }

        // Reset after every call, matched or not.
        nowContactThingKind = new ThingKind(-1, -1, -1);
    }
}
