/*
 * Reacts to two contacts once quiz progress allows. With ThingKind(1, 0, 1) at progress 3 or more,
 * it looks for that animal near the touched object; if one is found, both get the same timer
 * values and sing bubbles, then a frog sound, text and a quiz interaction follow. With
 * ThingKind(0, 0, 6) at progress 8 or more, it only resets its own timers and shows a wonder
 * bubble.
 */
using UnityEngine;
using NorvelixLibrary;

public class O_0_0_1 : P_Live {
    public override void ContactEvent(ThingKind param) {
        if(param == new ThingKind(1, 0, 1) && M_DataManager.Instance.dbUser.nowQuizProgress >= 3) {
            // Without a current contact object there is nothing to search near, so the whole
            // reaction is skipped.
            if(nowContactObject != null) {
                P_Live animalNearObject = O_GameFlow.Instance.GetAnimalNearObject(this, nowContactObject, (LiveType)param.type, param.index);

                if(animalNearObject != null) {

                    // Partner and self receive identical moveTimer and breakTimer values.
                    animalNearObject.moveTimer = animalNearObject.moveTime;
                    animalNearObject.breakTimer = -2;

                    moveTimer = moveTime;
                    breakTimer = -2;

                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.SING, 3.0f, emotionPivot, this));
                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.SING, 3.0f, animalNearObject.emotionPivot, animalNearObject));

                    M_SoundManager.Instance.frog.Play();

                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트3"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_1__1_0_1);
                }
            }
        } else if(param == new ThingKind(0, 0, 6) && M_DataManager.Instance.dbUser.nowQuizProgress >= 8) {
            moveTimer = moveTime;
            // breakTimer is set to 0 here, unlike the -2 used in the singing branch.
            breakTimer = 0;

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.WONDER, 1.0f, emotionPivot, this));
        }

        // Cleared after every call, whichever branch ran.
        nowContactThingKind = new ThingKind(-1, -1, -1);

    }
}
