/*
 * Handles two contact kinds, tested in order. Kind (1,0,1) from quiz progress 4 shows a hope
 * bubble and a line and reports the interaction; kind (0,0,15) from progress 18 only shows a happy
 * bubble.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_2 : P_Live {
	public override void ContactEvent (ThingKind param) {
		if (param == new ThingKind(1, 0, 1) && M_DataManager.Instance.dbUser.nowQuizProgress >= 4) {//꽃
			moveTimer = moveTime;
			breakTimer = -2f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.HOPE, 3f, emotionPivot, this));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
				new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트4"), 
					VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_2__1_0_1);
		} else if (param == new ThingKind(0, 0, 15) && M_DataManager.Instance.dbUser.nowQuizProgress >= 18) {//키우는 의자
			moveTimer = 0f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.HAPPY, 3f, emotionPivot, this));
		}
		// Reset to (-1,-1,-1) whether or not a branch matched.
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
