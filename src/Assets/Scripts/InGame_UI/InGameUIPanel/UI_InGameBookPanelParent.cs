/*
 * Fills one encyclopedia grid for liveType with one element per liveInfo entry, in liveInfo order,
 * so each element's sibling index matches its data index. An entry shows as discovered when
 * nowLiveLevel at its index is not 0. A FIRST_DISCOVERY_ANIMAL event of this type refreshes just
 * that entry. Each time the panel is enabled it posts CHECK_NEW_BOOK and later clears the
 * type-level new flag.
 */
using NorvelixLibrary.EnumList;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_InGameBookPanelParent : MonoBehaviour
{
    public LiveType liveType;
    public GameObject elementPrefab;
    private M_DataManager dataManager;
    private List<GameObject> elementList = new List<GameObject>();

    private void InitEventListener()        //메모 : eventlistener
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL:
                OnFirstDiscoveryAnimal((System.Collections.Generic.KeyValuePair<LiveType, int>)param);
                break;
        }
    }

    void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
    {
        // Every grid receives this event, so only the one whose type matches reacts.
        if (param.Key == liveType)
        {
            UpdateSetActiveElement(param.Value);
        }
    }

    void Start()
    {
        InitEventListener();

        dataManager = M_DataManager.Instance;
        Init();
    }

    void Init()
    {
        // The thumbnail array is indexed in step with liveInfo, so it needs at least as many
        // sprites.
        Sprite[] tmpSpriteArray = UI_InGameUIManager.LiveThumbnail[liveType];

        for (int i = 0; i < dataManager.liveInfo[liveType].Length; i++)
        {
            GameObject tmpPrefab = Instantiate(elementPrefab, Vector3.zero, Quaternion.identity, transform);
            elementList.Add(tmpPrefab);
            UI_InGameBookPanelElement tmpCS = tmpPrefab.GetComponent<UI_InGameBookPanelElement>();
            tmpCS.Init(tmpSpriteArray[i], liveType);
        }

        UpdateSetActive();
    }

    void UpdateSetActiveElement(int param)
    {
        UI_InGameBookPanelElement tmpCS = elementList[param].GetComponent<UI_InGameBookPanelElement>();

        // Exactly 0 means undiscovered, and any other level enables the entry.
        if (dataManager.dbUser.nowLiveLevel[liveType][param] == 0)
        {
            tmpCS.UpdateSetActiveElement(false);
        }
        else
        {
            tmpCS.UpdateSetActiveElement(true);
        }
    }

    void UpdateSetActive()
    {
        for (int i = 0; i < elementList.Count; i++)
        {
            UpdateSetActiveElement(i);
        }
    }

    void OnEnable()
    {
        StartCoroutine(NewControl());
    }

    /// <summary>
    /// CHECK_NEW_BOOK is posted first, and the type flag is cleared only after two frames, so
    /// listeners running in those frames still see it set. On the first enable the data manager is
    /// used only after the yields, by which time Start has assigned it.
    /// </summary>
    public IEnumerator NewControl()
    {
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CHECK_NEW_BOOK, this, null);
        yield return null;
        yield return null;

        dataManager.OnUpdateIsShouldShowNewType(liveType, false);
    }
}
