/*
 * Builds one upgrade-list element per live of liveType under this transform and shows only those
 * the player has a non-zero level for. Start copies the shared thumbnail table from
 * UI_InGameUIManager, subscribes to FIRST_DISCOVERY_ANIMAL, then creates and initialises the
 * elements. A discovery event for this liveType re-initialises the element at the sent index and
 * reveals it.
 */
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUpgradeTapParent : MonoBehaviour
{

	List<GameObject> liveElementList = new List<GameObject>();
	public LiveType liveType;
	public Sprite elementTreeSprite;
	/// <summary>
	/// Static, so every instance shares one reference, and each Start assigns it from the same
	/// UI_InGameUIManager source.
	/// </summary>
	public static Dictionary<LiveType, Sprite[]> liveThumbnail;
	public GameObject elementPrefab;

	M_DataManager dataManager;

	void InitEventListener()
	{
		M_EventManager.Instance.AddListener(EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, OnEvent);
	}

	public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType)
		{
			case NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL:
				OnFirstDiscoveryAnimal((KeyValuePair<LiveType, int>)param);
				break;
		}
	}

	void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
	{
		if(param.Key == liveType)
		{
			UpdateInfoElement(param.Value);
			// The live index doubles as the list index because Init adds exactly one element per
			// liveInfo entry, in order.
			liveElementList[param.Value].SetActive(true);
		}
	}

	// Use this for initialization
	void Start()
	{
		liveThumbnail = UI_InGameUIManager.LiveThumbnail;
		InitEventListener();

		dataManager = M_DataManager.Instance;
		Init();
	}

	void Init()
	{
		for (int i = 0; i < dataManager.liveInfo[liveType].Length; i++)
		{
			GameObject tmpElement = Instantiate(elementPrefab, Vector3.zero, Quaternion.identity, transform);
			liveElementList.Add(tmpElement);
			UpdateInfoElement(i);
		}

		UpdateSetActiveElement();
	}

	void UpdateInfoElement(int tmpLiveIndex)
	{
		P_InGameUpgradeTapElement tmpElement = liveElementList[tmpLiveIndex].GetComponent<P_InGameUpgradeTapElement>();
		tmpElement.Init(liveThumbnail[liveType][tmpLiveIndex], liveType, tmpLiveIndex);
	}



	void UpdateSetActiveElement()
	{
		// The level array must hold at least as many entries as liveInfo[liveType], since it is
		// indexed by element position; an element is shown only when its level is non-zero.
		int[] tmpLiveLevels = dataManager.dbUser.nowLiveLevel[liveType];
		for (int i = 0; i < liveElementList.Count; i++)
		{
			if (tmpLiveLevels[i] != 0) liveElementList[i].SetActive(true);
			else liveElementList[i].SetActive(false);
		}

	}
}
