/*
 * On contact with ThingKind(0, 0, 4) at quiz progress 6 or more, posts a quiz interaction and then
 * removes this live from both the data and the scene.
 */
using UnityEngine;
using NorvelixLibrary;

public class O_0_0_0 : P_Live {
    public override void ContactEvent(ThingKind param) {
        if(param == new ThingKind(0, 0, 4) && M_DataManager.Instance.dbUser.nowQuizProgress >= 6) {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.HAPPEN_INTERACTION, this, QuizType.INTER_0_0_4__0_0_0);

            M_DataManager.Instance.OnUpdateNowInactiveLive(liveType, index, liveIndex);
            O_GameFlow.Instance.RemoveLive(liveType, index);
        }

        // Reset on every call, whether or not the contact matched.
        nowContactThingKind = new ThingKind(-1, -1, -1);
    }
}
