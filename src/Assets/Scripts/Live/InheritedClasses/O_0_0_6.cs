/*
 * On contact with kind (0,0,1) at quiz progress 8 or more, sets both timers and then picks one of
 * two reactions at random. Only the happy reaction reports the interaction. The stored contact
 * kind is cleared on every call.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_6 : P_Live {
	public override void ContactEvent (ThingKind param) {
		if (param == new ThingKind(0, 0, 1) && M_DataManager.Instance.dbUser.nowQuizProgress >= 8) {//장미의자
			moveTimer = moveTime;
			breakTimer = -2f;
			// The int overload of Random.Range excludes its upper bound, so this yields 0 or 1,
			// each about half the time.
			if (Random.Range(0, 2).Equals(0)) {
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
					this, new CreateEmotionBubble(EmotionType.HAPPY, 3f, emotionPivot, this));
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
					new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트8_1"), 
						VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
				M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_6__0_0_1);
			} else {
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
					this, new CreateEmotionBubble(EmotionType.DIFFICULT, 3f, emotionPivot, this));
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
					new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트8_2"), 
						VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			}
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
