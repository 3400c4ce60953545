/*
 * A placed nest that can hold one egg while it hatches. It saves the egg index and hatch time
 * through M_DataManager and shows a waiting or finished bubble. StartHatch records the egg, tweens
 * the egg object onto the nest and starts StartTimer. StartTimer switches from the waiting bubble
 * to the finished one when the hatch time arrives, and FinishHatch clears the slot. InitInfo
 * restores a saved egg from user data. Returning from pause restarts the timer, so the wait is
 * measured again against the current time. Several handlers branch on activeEggIndex, where -1
 * means the nest is empty.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class O_Nest : P_Object {
	/// <summary>
	/// -1 means no egg. Any other value indexes both the egg sprites and mixRecipeInfo.
	/// </summary>
	public int activeEggIndex = -1;
	public DateTime hatchEggTime;
	public Transform eggSpriteTrans;
	public SpriteRenderer eggSprite;
	public GameObject bubble;
	public GameObject waitBubble;
	public GameObject finishBubble;

	void OnReturnFromPause() {
		// Stopping all coroutines first keeps an old timer from running next to the new one.
		StopAllCoroutines ();
		if(activeEggIndex != -1) {
			StartCoroutine (StartTimer ());
		}
	}

	public override void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType) {
		case NorvelixLibrary.EnumList.EVENT_TYPE.EDIT_MODE_CHANGE:
			OnEditModeChange ((bool)param);
			break;
		case NorvelixLibrary.EnumList.EVENT_TYPE.OBJECT_ACTIVE_MODE:
			OnObjectActiveMode ((bool)param);
			break;
		case NorvelixLibrary.EnumList.EVENT_TYPE.RETURN_FROM_PAUSE:
			OnReturnFromPause ();
			break;
		}
	}

	public override void OnObjectActiveMode(bool param) {
		// A nest that holds an egg stays fully opaque even when active mode is off.
		if (param || activeEggIndex != -1) {
			for (int i = 0; i < spriteRenderer.Length; i++) {
				spriteRenderer [i].DOKill ();
				spriteRenderer [i].DOFade (1f, .2f);
			}

			for (int i = 0; i < shadowSprite.Length; i++) {
				shadowSprite [i].DOKill ();
				shadowSprite [i].DOFade (1f, .2f);
			}
		} else {
			for (int i = 0; i < spriteRenderer.Length; i++) {
				spriteRenderer [i].DOKill ();
				spriteRenderer [i].DOFade (VarList.activeModeOffObjectAlpah, .2f);
			}

			for (int i = 0; i < shadowSprite.Length; i++) {
				shadowSprite [i].DOKill ();
				shadowSprite [i].DOFade (VarList.activeModeOffObjectShadowAlpah, .2f);
			}
		}
	}

	public override void OnEnable()
	{
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.PostNotification (NorvelixLibrary.EnumList.EVENT_TYPE.ADD_SET_OBJECT_MANAGER,this, this);
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.OBJECT_ACTIVE_MODE, OnEvent);
		ControlZ (false);
	}

	public override void OnDisable()
	{
		M_EventManager.Instance.RemoveListener (NorvelixLibrary.EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
		eggSprite.gameObject.SetActive (false);
		M_EventManager.Instance.RemoveListener (NorvelixLibrary.EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.PostNotification (NorvelixLibrary.EnumList.EVENT_TYPE.REMOVE_SET_OBJECT_MANAGER,this, this);
		M_EventManager.Instance.RemoveListener (NorvelixLibrary.EnumList.EVENT_TYPE.OBJECT_ACTIVE_MODE, OnEvent);
	}

	public override void InitInfo(J_ObjectInfo tmpObjectInfo, int tmpIndex, bool tmpIsFirstLoad, int tmpDirection)
	{
		J_ActiveObjectInfo activeObjectInfo = M_DataManager.Instance.dbUser.nowActiveObject [tmpIndex];

		if (activeObjectInfo.activeEggIndex != -1) {
			activeEggIndex = activeObjectInfo.activeEggIndex;
			eggSprite.sprite = UI_InGameUIManager.LiveSprite [LiveType.EGG] [activeEggIndex];
			eggSprite.gameObject.SetActive (true);
			// The saved time is the string form of DateTime.ToBinary written by StartHatch, so
			// FromBinary gives back the same instant.
			hatchEggTime = DateTime.FromBinary (Convert.ToInt64 (activeObjectInfo.hatchEggTime));	
		} else {
			bubble.SetActive (false);
			waitBubble.SetActive (false);
			finishBubble.SetActive (false);
		}

		ControlNowSelect (true);
		isPossibleRotate = tmpObjectInfo.isPossibleRotate;
		direction = tmpDirection;
		objectType = tmpObjectInfo.objectType;
		index = tmpIndex;
		objectIndex = tmpObjectInfo.objectIndex;
		happyEffect = tmpObjectInfo.happyEffect;

		if(!tmpIsFirstLoad) {
			M_EventManager.Instance.PostNotification (NorvelixLibrary.EnumList.EVENT_TYPE.SET_NOW_SELECT_OBJECT,this, this);
			M_EventManager.Instance.PostNotification (NorvelixLibrary.EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE,this, new RemoveObject(this, removeButtonPos.position));
		}
	}

	public void StartHatch(O_Egg tmpEgg) {
		activeEggIndex = tmpEgg.liveIndex;

		M_DataManager tmpDM = M_DataManager.Instance;
		// The hatch ends at the current UnbiasedTime plus this egg's recipe hatchSpendSeconds.
		hatchEggTime = UnbiasedTime.Instance.Now ().AddSeconds (tmpDM.mixRecipeInfo [activeEggIndex].hatchSpendSeconds);

		tmpDM.OnUpdateStartHatch (index, activeEggIndex, hatchEggTime.ToBinary ().ToString ());
		tmpDM.OnUpdateNowInactiveLive (tmpEgg.liveType, tmpEgg.index, activeEggIndex);

		eggSprite.sprite = UI_InGameUIManager.LiveSprite [LiveType.EGG] [activeEggIndex];

		// AfterMoveEgg runs only when this 0.1 second move ends. It hides the egg object and
		// removes it from the game flow.
		tmpEgg.trans.DOMove (eggSpriteTrans.position, .1f).OnStepComplete (() => {
			AfterMoveEgg (tmpEgg);
		});

		StartCoroutine (StartTimer ());
	}

	public IEnumerator StartTimer() {
		// Waits the same 0.1 seconds as the egg move tween before showing the waiting bubble.
		yield return new WaitForSeconds (.1f);
		bubble.SetActive (true);
		waitBubble.SetActive (true);
		finishBubble.SetActive (false);
		// The remaining time is worked out here, so a restart after resuming waits only for what
		// is left. If the hatch time has already passed, the span is negative and the finished
		// bubble is shown at once.
		TimeSpan tmp = hatchEggTime - UnbiasedTime.Instance.Now ();
		yield return new WaitForSeconds ((float)tmp.TotalSeconds);
		
		bubble.SetActive (true);
		waitBubble.SetActive (false);
		finishBubble.SetActive (true);
	}

	public void FinishHatch() {
		activeEggIndex = -1;
		M_DataManager tmpDM = M_DataManager.Instance;

		// Saving index -1 with an empty time string clears this nest's stored hatch.
		tmpDM.OnUpdateStartHatch (index, activeEggIndex, string.Empty);

		eggSprite.gameObject.SetActive (false);

		bubble.SetActive (false);
		waitBubble.SetActive (false);
		finishBubble.SetActive (false);
	}

	void AfterMoveEgg(O_Egg tmpEgg) {
		eggSprite.gameObject.SetActive (true);
		tmpEgg.gameObject.SetActive (false);

		O_GameFlow.Instance.RemoveLive (tmpEgg.liveType, tmpEgg.index);
	}

	public override void TouchUp()
	{
		isNowPressDown = false;
		M_EventManager.Instance.PostNotification (NorvelixLibrary.EnumList.EVENT_TYPE.SET_NOW_SELECT_OBJECT,this, this);

		// The remove button is offered only when the nest is empty.
		if (activeEggIndex == -1) {
			M_EventManager.Instance.PostNotification (NorvelixLibrary.EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE,this, new RemoveObject(this, removeButtonPos.position));
		}
	}
}
