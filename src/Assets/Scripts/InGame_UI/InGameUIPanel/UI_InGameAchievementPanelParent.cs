/*
 * Builds one achievement list, daily or regular as chosen by isDayAchievement, and routes events
 * to its rows. Start registers listeners first, then Init spawns one element per achievement
 * definition and passes each its index and thumbnail. Progress events carry a KeyValuePair: the
 * key picks the element by list position and the value is the amount added. Each progress event
 * and each discovery is followed by a CHECK_NEW_ACHIEVEMENT notification. In the regular list, the
 * rows that pair with animals and fish stay hidden until that live is discovered. IsNew reports
 * whether any row has a claimable reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_InGameAchievementPanelParent : MonoBehaviour
{
    /// <summary>
    /// This flag chooses which info array sizes the list and which pair of events is listened to.
    /// </summary>
    public bool isDayAchievement;
    /// <summary>
    /// Init indexes this array by achievement index, so it needs at least as many sprites as there
    /// are achievement definitions.
    /// </summary>
    public Sprite[] achievementSumnail;
    public GameObject elementPrefab;
    private M_DataManager dataManager;
    /// <summary>
    /// An element's position equals its achievement index, and event keys index this list directly.
    /// </summary>
    private List<UI_InGameAchievementPanelElement> elementList = new List<UI_InGameAchievementPanelElement>();

    private void InitEventListener()        //eventlistener
    {
        if (isDayAchievement)
        {
            M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, OnEvent);
            M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_CLEAR_DAY_ACHIEVEMENT, OnEvent);
        }
        else
        {
            M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, OnEvent);
            M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, OnEvent);
        }
    }

    /// <summary>
    /// Both progress events share one handler, since a list registers only one of them.
    /// </summary>
    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT:
                OnUpdateAchievement((System.Collections.Generic.KeyValuePair<int, int>)param);
                break;
            case NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT:
                OnUpdateAchievement((System.Collections.Generic.KeyValuePair<int, int>)param);
                break;
            case NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL:
                OnFirstDiscoveryAnimal((System.Collections.Generic.KeyValuePair<LiveType, int>)param);
                break;
            case NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_CLEAR_DAY_ACHIEVEMENT:
                OnUpdateClearDayAchievement();
                break;
        }
    }

    /// <summary>
    /// A daily reset redraws every row without changing any progress here.
    /// </summary>
    void OnUpdateClearDayAchievement()
    {
        for (int i = 0; i < elementList.Count; i++)
        {
            elementList[i].UpdateInfo();
        }
    }

    void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
    {
        switch (param.Key)
        {
            case LiveType.ANIMAL:
                elementList[param.Value].gameObject.SetActive(true);
                break;

            case LiveType.FISH:
                // Fish rows follow the animal rows, so a fish index is offset by the animal count:
                // with 10 animals, fish 2 is element 12.
                elementList[param.Value + dataManager.liveInfo[LiveType.ANIMAL].Length].gameObject.SetActive(true);
                break;
        }

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this, null);
    }

    void OnUpdateAchievement(KeyValuePair<int, int> param)
    {
        // param.Key must be a valid element index, and param.Value is the progress increment.
        elementList[param.Key].UpdateAchievement(param.Value);
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this, null);
    }

    void Start()
    {
        InitEventListener();
        dataManager = M_DataManager.Instance;
        Init();
    }

    void Init()
    {
        int tmpLoopCount = 0;

        if (isDayAchievement)
        {
            tmpLoopCount = dataManager.dayAchievementInfo.Length;
        }
        else
        {
            tmpLoopCount = dataManager.achievementInfo.Length;
        }

        for (int i = 0; i < tmpLoopCount; i++)
        {
            GameObject tmpPrefab = Instantiate(elementPrefab, Vector3.zero, Quaternion.identity, transform);
            UI_InGameAchievementPanelElement tmpCS = tmpPrefab.GetComponent<UI_InGameAchievementPanelElement>();
            elementList.Add(tmpCS);
            tmpCS.Init(isDayAchievement, i, achievementSumnail[i]);
        }

        // In the regular list, the first animal-count rows pair with animals and the next
        // fish-count rows with fish. A row stays hidden while that live's level is 0 or less,
        // until FIRST_DISCOVERY_ANIMAL shows it.
        if (!isDayAchievement)
        {
            int tmpAnimalCount = dataManager.liveInfo[LiveType.ANIMAL].Length;
            int tmpFishCount = dataManager.liveInfo[LiveType.FISH].Length;

            for (int i = 0; i < tmpAnimalCount; i++)
            {
                if (dataManager.dbUser.nowLiveLevel[LiveType.ANIMAL][i] <= 0)
                {
                    elementList[i].gameObject.SetActive(false);
                }
            }

            // Here i runs past the animal rows, so the fish index is i minus the animal count.
            for (int i = tmpAnimalCount; i < tmpAnimalCount + tmpFishCount; i++)
            {
                if (dataManager.dbUser.nowLiveLevel[LiveType.FISH][i - tmpAnimalCount] <= 0)
                {
                    elementList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one element reports a claimable reward. Hidden elements are checked
    /// too.
    /// </summary>
    public bool IsNew()
    {
        for (int i = 0; i < elementList.Count; i++)
        {
            if (elementList[i].isNowPossibleReward)
            {
                return true;
            }
        }

        return false;
    }
}
