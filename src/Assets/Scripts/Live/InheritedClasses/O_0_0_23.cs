/*
 * Responds to contact with kind (0,0,21) once quiz progress is 26 or more. It sets the move and
 * break timers, shows an angry bubble and a localized line, and reports the interaction; other
 * contacts only clear the stored contact kind.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_23 : P_Live {
	public override void ContactEvent (ThingKind param) {
		if (param == new ThingKind(0, 0, 21) && M_DataManager.Instance.dbUser.nowQuizProgress >= 26) {
			moveTimer = moveTime;
			breakTimer = -2f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.ANGRY, 3f, emotionPivot, this));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
				new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트26"), 
					VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_23__0_0_21);
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
