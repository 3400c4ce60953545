/*
 * Builds the edit panel for one object type: one UI_InGameEditElement per matching objectInfo
 * entry, keyed by objectInfo index, with entries that have none owned hidden. BUY_OBJECT shows and
 * refreshes the bought entry, and REMOVE_OBJECT refreshes its count. Both events carry an
 * objectInfo index, and indices that belong to other types' panels are skipped through
 * ContainsKey.
 */
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary;

public class UI_InGameEditParent : MonoBehaviour
{
    public ObjectType objectType;
    public GameObject elementPrefab;

    M_DataManager dataManager;

    Sprite[] objectThumbnail;
    /// <summary>
    /// Keys are objectInfo indices, matching the event payloads and the dbUser arrays.
    /// </summary>
    Dictionary<int, GameObject> objectElementList = new Dictionary<int, GameObject>();

    void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.BUY_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.REMOVE_OBJECT, OnEvent);
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {

        switch (eventType)
        {
            case EnumList.EVENT_TYPE.BUY_OBJECT:
                OnBuyObject((int)param);
                break;
            case EnumList.EVENT_TYPE.REMOVE_OBJECT:
                OnRemoveObject((int)param);
                break;
        }
    }

    void OnRemoveObject(int param)
    {
        if(objectElementList.ContainsKey(param))
            objectElementList[param].GetComponent<UI_InGameEditElement>().UpdateInfo();
    }

    void OnBuyObject(int param)
    {

        if (objectElementList.ContainsKey(param))
        {
            // The entry is shown because a purchase can make a previously unowned entry available.
            objectElementList[param].SetActive(true);
            objectElementList[param].GetComponent<UI_InGameEditElement>().UpdateInfo();
        }
    }

    void Start()
    {
        InitEventListener();

        objectThumbnail = UI_InGameUIManager.ObjectThumbnail;


        dataManager = M_DataManager.Instance;
        Init();

    }

    void Init()
    {

        for (int i = 0; i < dataManager.objectInfo.Length; i++)
        {
            if (dataManager.objectInfo[i].objectType == objectType)
            {
                GameObject tmpSetElement = Instantiate(elementPrefab, Vector3.zero, Quaternion.identity, this.transform);
                objectElementList.Add(i, tmpSetElement);
                // Elements are initialised while still active and are only hidden afterwards, by
                // UpdateSetActiveElement.
                UpdateInfoElement(i);
            }
        }

        UpdateSetActiveElement();
    }

    void UpdateInfoElement(int param)
    {
        UI_InGameEditElement tmpEditElement = objectElementList[param].GetComponent<UI_InGameEditElement>();

        tmpEditElement.Init(objectThumbnail[param], param);
    }

    /// <summary>
    /// An entry is visible exactly when its owned count in nowObjectCount is nonzero.
    /// </summary>
    void UpdateSetActiveElement()
    {
        int[] objectCount = dataManager.dbUser.nowObjectCount;

        foreach (KeyValuePair<int, GameObject> iter in objectElementList)
        {
            if (objectCount[iter.Key] != 0)
            {
                objectElementList[iter.Key].SetActive(true);
            }
            else
            {
                objectElementList[iter.Key].SetActive(false);
            }
        }
    }


}
