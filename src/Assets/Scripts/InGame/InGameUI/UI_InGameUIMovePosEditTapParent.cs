/*
 * Drives an edit panel's tabs and the "new" badge shown for each object category. On enable it
 * waits two frames, hides every panel, reselects the remembered tab and refreshes the badges. Each
 * tab click switches panels at once and starts a coroutine. After three frames it clears the new
 * flags of the old and new tabs. Half a second later, if no new object remains, it posts
 * OBJECT_NEW_CONTROL false. Badge index i is cast directly to ObjectType, so newObjects must
 * follow the enum order.
 */
using UnityEngine;
using System.Collections;
using NorvelixLibrary.EnumList;

public class UI_InGameUIMovePosEditTapParent : UI_InGameUIMovePosTapParent
{
	public GameObject[] newObjects;

	private M_DataManager dataManager;

	public override void Awake() 
	{
		nowActiveIndex = 0;
		dataManager = M_DataManager.Instance;
	}

	public override IEnumerator OnEnableCor()
	{
		yield return null;
		yield return null;

		for(int i = 0; i < tapPanels.Length; i++)
		{
			tapPanels[i].SetActive(false);
		}

		OnTapClick(nowActiveIndex);
		CheckNew ();
	}

	public void CheckNew()
	{
		for(int i = 0; i < newObjects.Length; i++)
		{
			newObjects[i].SetActive (dataManager.IsShouldShowNewbjectType ((ObjectType)i));
		}
	}

	public IEnumerator OnTapClickCor(int now, int param)
	{
		yield return null;
		yield return null;
		yield return null;
		
		newObjects[now].SetActive (dataManager.IsShouldShowNewbjectType ((ObjectType)now));

		if (dataManager.IsShouldShowNewbjectType ((ObjectType)now)) {
			dataManager.OnUpdateIsShouldShowNewObjectType ((ObjectType)now, false);
		}

		if (dataManager.IsShouldShowNewbjectType ((ObjectType)param)) {
			dataManager.OnUpdateIsShouldShowNewObjectType ((ObjectType)param, false);
		}

		yield return new WaitForSeconds (0.5f);

		if (!dataManager.IsShouldShowNewbject ()) {
			M_EventManager.Instance.PostNotification(EVENT_TYPE.OBJECT_NEW_CONTROL, this, false);
		}
	}

	public override void OnTapClick(int param)
	{
		// The coroutine receives nowActiveIndex before it is overwritten below, so its first
		// argument is the previous tab.
		StartCoroutine (OnTapClickCor (nowActiveIndex, param));

		tapPanels [nowActiveIndex].SetActive (false);
		tapPanels [param].SetActive (true);
		
		nowActiveIndex = param;
		
		foreach(P_TapButton btn in tapButtons)
		{
			btn.OnTapClick (param);
		}
	}
}
