/*
 * Shows or hides one scene object in response to OBJECT_NEW_CONTROL events: Start registers the
 * listener, and each event's bool payload becomes the object's active state.
 */
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using UnityEngine;

public class UI_ObjectNewControl : MonoBehaviour
{
	public GameObject newObject;

	void InitEventListener()
	{
		M_EventManager.Instance.AddListener(EVENT_TYPE.OBJECT_NEW_CONTROL, OnEvent);
	}

	public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType)
		{
			case NorvelixLibrary.EnumList.EVENT_TYPE.OBJECT_NEW_CONTROL:
				// The payload must be a boxed bool, since a null or non-bool param makes this
				// unboxing cast throw.
				OnObjectNewControl((bool)param);
				break;
		}
	}

	// Use this for initialization
	void Start()
	{
		InitEventListener();
	}

	void OnObjectNewControl(bool param)
	{
		newObject.SetActive(param);
	}
}
