/*
 * On contact with kind (0,0,4) at quiz progress 5 or above, sets both timers, shows a hope bubble
 * and a localized line, then reports the interaction. The stored contact kind is cleared
 * afterwards in every case.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_3 : P_Live {
	public override void ContactEvent (ThingKind param) {
		// At progress 4 this check fails, so only the reset at the end runs.
		if (param == new ThingKind(0, 0, 4) && M_DataManager.Instance.dbUser.nowQuizProgress >= 5) {//사과나무의자
			moveTimer = moveTime;
			breakTimer = -2f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.HOPE, 3f, emotionPivot, this));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
				new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트5"), 
					VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_3__0_0_4);
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
