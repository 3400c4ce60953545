/*
 * Handles this creature's contacts: with kind (0,0,2) and quiz progress of at least 18, it shows a
 * happy bubble and a localized line, then reports the interaction. Every call ends by clearing the
 * stored contact kind.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_15 : P_Live {
	public override void ContactEvent (ThingKind param) {
		if (param == new ThingKind(0, 0, 2) && M_DataManager.Instance.dbUser.nowQuizProgress >= 18) {//카우의자
			// Zeroed here, unlike most handlers in this set, and breakTimer is left unchanged.
			moveTimer = 0f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.HAPPY, 3f, emotionPivot, this));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
				new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트18"), 
					VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_15__0_0_2);
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
