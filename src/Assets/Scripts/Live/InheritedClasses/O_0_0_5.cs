/*
 * Reacts to two contact kinds, tested in order. Kind (1,0,4) from quiz progress 7 gives a surprise
 * bubble, a localized line and an interaction report; kind (0,0,11) from progress 13 only sets the
 * timers and shows a happy bubble. Every call clears the stored contact kind.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_5 : P_Live {
	public override void ContactEvent (ThingKind param) {
		if (param == new ThingKind(1, 0, 4) && M_DataManager.Instance.dbUser.nowQuizProgress >= 7) {//사과나무
			moveTimer = moveTime;
			breakTimer = -2f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.SURPRISE, 3f, emotionPivot, this));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
				new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트7"), 
					VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_5__1_0_4);
		} else if (param == new ThingKind(0, 0, 11) && M_DataManager.Instance.dbUser.nowQuizProgress >= 13) {//조개의자
			moveTimer = moveTime;
			breakTimer = -2f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.HAPPY, 3f, emotionPivot, this));
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
