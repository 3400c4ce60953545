/*
 * Builds the buy-tab list for one object type: at start it creates one element per matching
 * objectInfo entry, keyed by that entry's index, and gives each its thumbnail and index. For the
 * animal tab it also hides entries by the saved per-animal level and listens for
 * FIRST_DISCOVERY_ANIMAL to reveal an animal when it is first found.
 */
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary;

public class UI_InGameBuyTapParent : MonoBehaviour
{
    public ObjectType objectType;
    public GameObject elementPrefab;

    M_DataManager dataManager;

    Sprite[] objectThumbnail;
    /// <summary>
    /// Keys are objectInfo indices, so event payloads and dbUser arrays can be used directly as
    /// keys.
    /// </summary>
    Dictionary<int, GameObject> objectElementList = new Dictionary<int, GameObject>();

    void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, OnEvent);
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {

        switch (eventType)
        {
            case EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL:
                OnFirstDiscoveryAnimal((KeyValuePair<LiveType, int>)param);
                break;
        }
    }

    void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
    {
        // The payload's Value is used directly as an element key, so it must be an objectInfo
        // index that this tab created.
        if(param.Key == LiveType.ANIMAL)
        {
            objectElementList[param.Value].gameObject.SetActive(true);   
        }
    }

    void Start()
    {
        // Only the animal tab subscribes, since discovery reveals only animal entries.
        if (objectType == ObjectType.ANIMAL)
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
                UpdateInfoElement(i);
            }
        }
        if(objectType == ObjectType.ANIMAL)
        {
            // Each index i of the saved animal level array is used as an element key: a level
            // above zero shows the element, and zero or below hides it until discovery.
            var lastDiscoveryObject = dataManager.dbUser.nowLiveLevel[LiveType.ANIMAL];
            for (int i = 0; i < lastDiscoveryObject.Length; i++)
            {
                objectElementList[i].gameObject.SetActive(lastDiscoveryObject[i] > 0);
            }
        }
    }
     
    void UpdateInfoElement(int param)
    {
        UI_InGameBuyTapElement tmpEditElement = objectElementList[param].GetComponent<UI_InGameBuyTapElement>();
        tmpEditElement.objectIndex = param;
        // The thumbnail array is indexed by the same objectInfo index as the element key.
        tmpEditElement.Init(objectThumbnail[param]);
    }
}
