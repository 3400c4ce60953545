/*
 * Spawns fish on a timer once the home tree level reaches the river unlock level. Start registers
 * the listeners, waits one frame, and starts the loop if the level already qualifies. A LEVEL_UP
 * that lands exactly on the unlock level, or a START_EGG_CREATE_COR event, can also start it. Only
 * one loop runs at a time because the coroutine handle is cleared only when the loop ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using NorvelixLibrary.EventManager;
using NorvelixLibrary.EnumList;

public class O_EggFishCreater : MonoBehaviour {

	public UI_InGameUILiveCount fishCountUi;

	Coroutine eggCreateCor;

	public IEnumerator Start()
	{
		InitEventListener();
		yield return null;
		int tmpLevel = M_DataManager.Instance.dbUser.nowHomeTreeLevel;
		if(tmpLevel >= VarList.riverUnlockLevel)
		{
			OnStartEggCreateCor();
		}
	}

	private void InitEventListener()
	{
		M_EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_UP, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.START_EGG_CREATE_COR, OnEvent);
	}

	public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch(eventType)
		{
			case EVENT_TYPE.LEVEL_UP :
				OnLevelUp();
				break;
			case EVENT_TYPE.START_EGG_CREATE_COR :
				OnStartEggCreateCor();
				break;
		}
	}

	private void OnLevelUp()
	{
		int tmpLevel = M_DataManager.Instance.dbUser.nowHomeTreeLevel;
		// Uses equality, so only the level-up that reaches the unlock level starts spawning here.
		if(tmpLevel == VarList.riverUnlockLevel)
		{
			OnStartEggCreateCor();
		}
	}	

	private void OnStartEggCreateCor()
	{
		if(eggCreateCor == null)
		{
			eggCreateCor = StartCoroutine(EggCreate());
		}
	}

	public IEnumerator EggCreate()
	{
		yield return new WaitForSeconds(3.0f);
		while(true)
		{
			// Below the cap, a fish is requested 10 units above the creator, using the current
			// count of active fish as its index. At the cap it posts IMPOSSIBLE_CREATE_LIVE and
			// the loop ends.
			if(fishCountUi.liveCount < fishCountUi.liveMaxCount)
			{
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(
					LiveType.FISH, 			// LiveType
					M_DataManager.Instance.dbUser.nowActiveLive[LiveType.FISH].Count,						// LiveIndex
					0,
					transform.position + new Vector3(0.0f, 10.0f, 0.0f),				// Location
					true, 		// Edit,
					false));		// Big
			}
			else
			{
				M_EventManager.Instance.PostNotification(EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE, this, LiveType.FISH);
				break;
			}
			// The interval is read again on each pass, so speed changes apply to the next spawn.
			yield return new WaitForSeconds(VarList.GetFishCreateSpeed());
		}

		// Clearing the handle lets START_EGG_CREATE_COR start a new loop later.
		eggCreateCor = null;
	}

}
