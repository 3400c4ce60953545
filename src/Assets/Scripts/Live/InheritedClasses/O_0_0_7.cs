/*
 * On contact with kind (1,0,7) at quiz progress 9 or more, asks the game flow for the creature of
 * that kind near the contacted object. When one is found, both creatures get their timers set and
 * a surprise bubble, a line is shown and the interaction is reported.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_7 : P_Live {
	public override void ContactEvent (ThingKind param) {
		if (param == new ThingKind(1, 0, 7) && M_DataManager.Instance.dbUser.nowQuizProgress >= 9 && nowContactObject != null) {//당나귀
			P_Live tmpAnimalNearObject = O_GameFlow.Instance.GetAnimalNearObject(this, nowContactObject
				, (LiveType)param.type, param.index);
			// If no nearby creature is returned, nothing is shown and only the reset below runs.
			if (tmpAnimalNearObject != null) {
				tmpAnimalNearObject.moveTimer = tmpAnimalNearObject.moveTime;
				tmpAnimalNearObject.breakTimer = -2f;

				moveTimer = moveTime;
				breakTimer = -2f;
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
					this, new CreateEmotionBubble(EmotionType.SURPRISE, 3f, emotionPivot, this));
				// Both bubbles are posted with this as sender; the second is anchored to the other
				// creature's emotionPivot.
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
					this, new CreateEmotionBubble(EmotionType.SURPRISE, 3f, tmpAnimalNearObject.emotionPivot, tmpAnimalNearObject));
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
					new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트9"), 
						VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
				M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_7__1_0_7);
			}
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
