/*
 * Reacts to contact with kind (1,0,18) once quiz progress reaches 21, but only while the game flow
 * reports the contacted object as in the desert. It then sets both timers, shows a happy bubble
 * and a localized line, and reports the interaction.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_18 : P_Live {
	public override void ContactEvent (ThingKind param) {
		// The null check comes before IsInDesert, and && short-circuits, so nowContactObject.trans
		// is never read from a missing object.
		if (param == new ThingKind(1, 0, 18) && M_DataManager.Instance.dbUser.nowQuizProgress >= 21 && nowContactObject != null && O_GameFlow.Instance.IsInDesert(nowContactObject.trans)) {
			moveTimer = moveTime;
			breakTimer = -2f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.HAPPY, 3f, emotionPivot, this));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
				new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트21"), 
					VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_18__1_0_18);
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
