/*
 * On contact with ThingKind(0, 0, 5) once nowQuizProgress is at least 13, resets moveTimer and
 * breakTimer, shows a happy bubble and localized text, and posts HAPPEN_INTERACTION. Any other
 * contact only clears nowContactThingKind.
 */
using UnityEngine;
using NorvelixLibrary;

public class O_0_0_11 : P_Live {
    public override void ContactEvent(ThingKind param) {
        if(param == new ThingKind(0, 0, 5) && M_DataManager.Instance.dbUser.nowQuizProgress >= 13) {
            moveTimer = moveTime;
            breakTimer = -2;

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_EMOTION_BUBBLE, this, new CreateEmotionBubble(EmotionType.HAPPY, 3.0f, emotionPivot, this));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트13"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_11__0_0_5);
        }

        // Cleared whether or not the contact matched.
        nowContactThingKind = new ThingKind(-1, -1, -1);
    }
}
