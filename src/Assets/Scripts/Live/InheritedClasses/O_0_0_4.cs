/*
 * Handles two contact kinds, tested in order. Kind (0,0,0) from quiz progress 6 sets the timers,
 * shows a full bubble and a line, drops a coin and reports the interaction. Kind (0,0,21) from
 * progress 24 reports an interaction and then takes this creature out of play.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_0_0_4 : P_Live {
	public override void ContactEvent (ThingKind param) {
		if (param == new ThingKind(0, 0, 0) && M_DataManager.Instance.dbUser.nowQuizProgress >= 6) {//의자
			moveTimer = moveTime;
			breakTimer = -2f;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_EMOTION_BUBBLE, 
				this, new CreateEmotionBubble(EmotionType.FULL, 3f, emotionPivot, this));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, 
				new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("퀴즈멘트6"), 
					VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
			// The coin request is built from this creature's position and coinObjectDropPos's
			// position, with 30f passed through as given.
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_COIN_OBJECT, this, 
				new CreateCoin(trans.position, coinObjectDropPos.position, 30f));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_4__0_0_0);
		} else if (param == new ThingKind(0, 0, 21) && M_DataManager.Instance.dbUser.nowQuizProgress >= 24) {//당근밭
			M_EventManager.Instance.PostNotification(EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_4__0_0_0);
			// The interaction is posted and the inactive state is recorded in the data manager
			// before RemoveLive runs.
			M_DataManager.Instance.OnUpdateNowInactiveLive(liveType, index, liveIndex);
			O_GameFlow.Instance.RemoveLive(liveType, index);
		}
		nowContactThingKind = new ThingKind (-1, -1, -1);
	}
}
