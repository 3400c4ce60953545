/*
 * Keeps one registry of placed objects and living things, grouped by type and index, and answers
 * proximity and contact queries against it. Awake claims the static instance and caches layers,
 * ground anchors and inspector tables. Start then registers event listeners and builds the
 * contact-pair table, and only after that replays the saved objects and lives as creation events.
 * It then fills the gem-rise tables and may open a timed package sale. Removal from the lists
 * relies on each element's index field matching its position, and keeps that true by shifting
 * later indices down. Event handlers drive package-state changes, camera bounds and the
 * edit-complete button check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary;
using System;

public class O_GameFlow : MonoBehaviour {
    [Serializable]
    public class ExeptObjectDescription {
        public int objectIndex;
        public string objectName;
        public string objectDescription;
    }

    public ExeptObjectDescription[] exeptObjectDescriptionList;
    /// <summary>
    /// Built from exeptObjectDescriptionList in AfterAwake; a repeated objectIndex in the array
    /// makes Dictionary.Add throw there.
    /// </summary>
    public Dictionary<int, string> exeptObjectDescription = new Dictionary<int, string>();

    int[] cameraMoveRangeLevel;
    public Transform cameraMoveRange;

    static O_GameFlow instance = null;

    M_DataManager dataManager;

    public GameState nowGameState;
    public Transform groundTopLeft;
    public Transform groundBottomRight;

    static int nestLayer;
    static int liveLayer;
    static int objectLayer;

    public Transform cliffGroundsParent;
    public Transform riverGroundsParent;
    Transform[] cliffGrounds;
    Transform[] riverGrounds;


    /// <summary>
    /// Static, so every O_GameFlow shares it; RealEditCompleteButtonControl validates each entry.
    /// </summary>
    public static List<O_SetRangCollider> SetRangeColliderList = new List<O_SetRangCollider>();

    public UI_InGameUIManager uiManager;

    public Transform cameraTopLeft;
    public Transform cameraBottomRight;

    public Transform decideDesertPos;

    /// <summary>
    /// Shared contact buffer for GetNearNest and GetNearAnimal; GetContacts writes at most 10
    /// entries, so contacts beyond ten are not seen.
    /// </summary>
    private Collider2D[] contactLiveCollider = new Collider2D[10];

    public Camera O_MainCamera;
    public UI_InGameUILiveCount animalCountUi;
    public UI_InGameCreateButton animalCreationUi;

    public bool isNowObjectActiveModeOn = true;

    public List<P_Object> activeObjectList = new List<P_Object>();
    /// <summary>
    /// Keyed by objectIndex; AddObject and RemoveObject keep both grouped dictionaries in step, and
    /// emptied lists stay in place rather than being removed.
    /// </summary>
    public Dictionary<int, List<P_Object>> activeObjectListGroupObjectIndex = new Dictionary<int, List<P_Object>>();
    public Dictionary<int, List<P_Object>> activeFollowObjectListGroupObjectIndex = new Dictionary<int, List<P_Object>>();

    public List<P_Live> activeAnimalList = new List<P_Live>();
    public List<P_Live> activeFishList = new List<P_Live>();
    public List<P_Live> activeSpecialList = new List<P_Live>();
    public List<P_Live> activeEggList = new List<P_Live>();

    /// <summary>
    /// Filled in AfterAwake so each LiveType maps to one of the four lists above; AddLive and
    /// RemoveLive index into it and throw for any other type.
    /// </summary>
    public Dictionary<LiveType, List<P_Live>> activeLiveList = new Dictionary<LiveType, List<P_Live>>();

    [Serializable]
    public class GemRequireRise {
        public int objectIndex;
        public int riseAmount;
    }

    public Dictionary<ThingKind, List<ThingKind>> contactPairInfo = new Dictionary<ThingKind, List<ThingKind>>();
    public GemRequireRise[] buyObjectGemRequireRiseList;
    public Dictionary<int, int> buyObjectGemRequireRiseDic = new Dictionary<int, int>();
    public GemRequireRise[] upgradeSpecialGemRequireRiseList;
    public Dictionary<int, int> upgradeSpecialemRequireRiseDic = new Dictionary<int, int>();

    public static O_GameFlow Instance
    {
        get { return instance; }
        set {  }
    }

    /// <summary>
    /// First instance becomes the singleton and initialises; any later one destroys only this
    /// component, not its GameObject.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
            AfterAwake();
        }
        else {
            DestroyImmediate(this);
        }
    }

    /// <summary>
    /// Package state 0 moves to 1 and the first sale ends package0SaleSeconds from now; any higher
    /// state is left alone.
    /// </summary>
    public void SetPack0FinishTime() {
        if (dataManager.dbUser.nowPackageState < 1) {
            dataManager.OnUpdateNowPackageState(1);

            dataManager.OnUpdatePackage0FinishTime(
                UnbiasedTime.Instance.Now().AddSeconds(VarList.package0SaleSeconds)
                );
            uiManager.CheckTimeSale();
        }
    }

    public void SetPack1FinishTime() {
        // Only state 2 passes both bounds, moving to 3 with the second sale timer.
        if (dataManager.dbUser.nowPackageState < 3 && dataManager.dbUser.nowPackageState > 1) {
            dataManager.OnUpdateNowPackageState(3);

            dataManager.OnUpdatePackage1FinishTime(
                UnbiasedTime.Instance.Now().AddSeconds(VarList.package1SaleSeconds)
                );
            uiManager.CheckTimeSale();
        }
    }


    /// <summary>
    /// Each row is added in both directions, but a side becomes a key only when its liveOrObject is
    /// 0. Objects can therefore be contact targets but never keys. Repeated rows append duplicate
    /// entries to the same list.
    /// </summary>
    private void LoadContactPairInfo() {
        for (int i = 0; i < dataManager.contactPairInfo.Length; i++) {
            J_ContactPairInfo contactPairInfo = dataManager.contactPairInfo[i];

            ThingKind tmpFirstThing = new ThingKind(
                    contactPairInfo.pair1[0], contactPairInfo.pair1[1], contactPairInfo.pair1[2]);
            ThingKind tmpSecondThing = new ThingKind(
                    contactPairInfo.pair2[0], contactPairInfo.pair2[1], contactPairInfo.pair2[2]);

            if (!this.contactPairInfo.ContainsKey(tmpFirstThing) && tmpFirstThing.liveOrObject == 0) {
                List<ThingKind> contactList = new List<ThingKind>();
                contactList.Add(tmpSecondThing);
                this.contactPairInfo.Add(tmpFirstThing, contactList);
            }
            else if (this.contactPairInfo.ContainsKey(tmpFirstThing) && tmpFirstThing.liveOrObject == 0) {
                this.contactPairInfo[tmpFirstThing].Add(tmpSecondThing);
            }


            if (!this.contactPairInfo.ContainsKey(tmpSecondThing) && tmpSecondThing.liveOrObject == 0) {
                List<ThingKind> contactList = new List<ThingKind>();
                contactList.Add(tmpFirstThing);
                this.contactPairInfo.Add(tmpSecondThing, contactList);
            }
            else if (this.contactPairInfo.ContainsKey(tmpSecondThing) && tmpSecondThing.liveOrObject == 0) {
                this.contactPairInfo[tmpSecondThing].Add(tmpFirstThing);
            }
        }
    }

    void InitEventListener() {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.SET_CAMERA_IN_GAME_FLOW, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.SET_EDIT_COMPLETE_BUTTON, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.BUY_PACKAGE, OnEvent);
    }

    /// <summary>
    /// Single callback for all three registered event types; BUY_PACKAGE expects param to be a
    /// boxed int.
    /// </summary>
    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case EnumList.EVENT_TYPE.SET_EDIT_COMPLETE_BUTTON:
                EditCompleteButtonControl();
                break;

            case EnumList.EVENT_TYPE.SET_CAMERA_IN_GAME_FLOW:
                OnSetCameraInGameFlow();
                break;

            case EnumList.EVENT_TYPE.BUY_PACKAGE: {
                    OnBuyPackage((int)param);
                    break;
                }
        }
    }

    /// <summary>
    /// Buying package 0 sets state 2 and buying 1 sets state 4, ending that sale's timer at the
    /// current time; other values do nothing.
    /// </summary>
    void OnBuyPackage(int param) {
        if (param == 0) {
            dataManager.OnUpdateNowPackageState(2);
            dataManager.OnUpdatePackage0FinishTime(UnbiasedTime.Instance.Now());
            uiManager.CheckTimeSale();
        }
        else if (param == 1) {
            dataManager.OnUpdateNowPackageState(4);
            dataManager.OnUpdatePackage1FinishTime(UnbiasedTime.Instance.Now());
            uiManager.CheckTimeSale();
        }
    }

    void OnSetCameraInGameFlow() {
        SetCameraMoveRangeLevel();
    }

    void OnLevelUp() {
        SetCameraMoveRangeLevel();
    }

    /// <summary>
    /// Linear scan for the closest anchor: cliff grounds for animals, river grounds for fish.
    /// Returns null for any other type or when the anchor array is empty.
    /// </summary>
    public Transform GetNearTransform(LiveType tmpType, Vector3 tmpPos) {
        switch (tmpType) {
            case LiveType.ANIMAL: {
                    Transform returnTrans = null;
                    float nearDist = 999999f;
                    foreach (Transform trans in cliffGrounds) {
                        float tmpDist = Vector3.Distance(trans.position, tmpPos);
                        if (nearDist > tmpDist) {
                            returnTrans = trans;
                            nearDist = tmpDist;
                        }
                    }
                    return returnTrans;
                }


            case LiveType.FISH: {
                    Transform returnTrans = null;
                    float nearDist = 999999f;
                    foreach (Transform trans in riverGrounds) {
                        float tmpDist = Vector3.Distance(trans.position, tmpPos);
                        if (nearDist > tmpDist) {
                            returnTrans = trans;
                            nearDist = tmpDist;
                        }
                    }
                    return returnTrans;
                }
        }

        return null;
    }

    static int groundLayerMask;
    static int riverLayerMask;
    static int setRangeColliderLayerMask;

    /// <summary>
    /// Caches layer ids and masks and snapshots the children of the two ground parents, so anchors
    /// added later are not seen by GetNearTransform.
    /// </summary>
    void AfterAwake() {
        liveLayer = LayerMask.NameToLayer("Live");
        objectLayer = LayerMask.NameToLayer("Object");
        nestLayer = LayerMask.NameToLayer("Nest");

        groundLayerMask = LayerMask.GetMask(new string[] { "Ground" });
        riverLayerMask = LayerMask.GetMask(new string[] { "River" });
        setRangeColliderLayerMask = LayerMask.GetMask(new string[] { "SetRangeCollider" });

        cliffGrounds = new Transform[cliffGroundsParent.childCount];
        for (int i = 0; i < cliffGrounds.Length; i++) {
            cliffGrounds[i] = cliffGroundsParent.GetChild(i);
        }

        riverGrounds = new Transform[riverGroundsParent.childCount];
        for (int i = 0; i < riverGrounds.Length; i++) {
            riverGrounds[i] = riverGroundsParent.GetChild(i);
        }

        cameraMoveRangeLevel = VarList.cameraMoveRangeLevel;
        // Runs before dataManager is assigned, which is fine because SetCameraMoveRangeLevel does
        // not touch it.
        SetCameraMoveRangeLevel();

        dataManager = M_DataManager.Instance;




        activeLiveList.Add(LiveType.ANIMAL, activeAnimalList);
        activeLiveList.Add(LiveType.FISH, activeFishList);
        activeLiveList.Add(LiveType.SPECIAL, activeSpecialList);
        activeLiveList.Add(LiveType.EGG, activeEggList);


        for (int i = 0;i < exeptObjectDescriptionList.Length;i++) {
            exeptObjectDescription.Add(
                exeptObjectDescriptionList[i].objectIndex,
                exeptObjectDescriptionList[i].objectDescription
                );
        }

    }

    /// <summary>
    /// Listeners and the contact-pair table are set up before the saved objects and lives are
    /// replayed as creation events.
    /// </summary>
    public void Start() {
        InitEventListener();
        LoadContactPairInfo();

        LoadActiveObject();
        LoadActiveAnimal(LiveType.ANIMAL);
        LoadActiveAnimal(LiveType.FISH);
        LoadActiveAnimal(LiveType.SPECIAL);
        LoadActiveAnimal(LiveType.EGG);

        StartCoroutine(SunshimeSoundPlay());


        // Dictionary.Add throws if two rows share an objectIndex.
        for (int i = 0; i < buyObjectGemRequireRiseList.Length; i++) {
            buyObjectGemRequireRiseDic.Add(
                buyObjectGemRequireRiseList[i].objectIndex,
                buyObjectGemRequireRiseList[i].riseAmount
                );
        }

        for (int i = 0; i < upgradeSpecialGemRequireRiseList.Length; i++) {
            upgradeSpecialemRequireRiseDic.Add(
                upgradeSpecialGemRequireRiseList[i].objectIndex,
                upgradeSpecialGemRequireRiseList[i].riseAmount
                );
        }


        // State 0 with home tree level at least 5 opens the first sale. State 2 with level at
        // least 13 opens the second.
        if (dataManager.dbUser.nowPackageState.Equals(0) &&
            dataManager.dbUser.nowHomeTreeLevel >= 5) {
            SetPack0FinishTime();
        }
        else if (dataManager.dbUser.nowPackageState.Equals(2) &&
                dataManager.dbUser.nowHomeTreeLevel >= 13) {
            SetPack1FinishTime();
        }
    }

    /// <summary>
    /// Plays the sunshine sound after 3 seconds, then again every 15 to 30 seconds until the
    /// coroutine is stopped.
    /// </summary>
    public IEnumerator SunshimeSoundPlay() {
        yield return new WaitForSeconds(3f);
        M_SoundManager.Instance.sunshine.Play();
        while (true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(15f, 30f));
            M_SoundManager.Instance.sunshine.Play();
        }
    }

    /// <summary>
    /// Copies the camera corner anchors onto the ground corners before posting
    /// SET_CAMERA_MOVE_RANGE, so listeners read the updated bounds.
    /// </summary>
    public void SetCameraMoveRangeLevel() {
        groundTopLeft.position = cameraTopLeft.position;
        groundBottomRight.position = cameraBottomRight.position;

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_CAMERA_MOVE_RANGE, this);
    }

    /// <summary>
    /// Object indices 80 and 81 are read by group count. 80 sets the max-count bonus. For 81, for
    /// example, 3 active objects give 3 × specialEffectObjectGaugeSpeedAmount as the gauge
    /// reduction. A group removed down to zero still sends 0, because its list remains.
    /// </summary>
    void UpdateSpecialEffectObject() {
        if (activeObjectListGroupObjectIndex.ContainsKey(80)) {
            animalCountUi.SpecialEffectSetMaxCount(activeObjectListGroupObjectIndex[80].Count);
        }
        if (activeObjectListGroupObjectIndex.ContainsKey(81)) {
            animalCreationUi.specialEffectReduceGaugeSpeed =
                activeObjectListGroupObjectIndex[81].Count * VarList.specialEffectObjectGaugeSpeedAmount;
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_GAUGE_SPEED, this);
        }
    }

    /// <summary>
    /// Idempotent: Contains checks stop the same object being listed twice. Its index field is not
    /// set here, yet RemoveObject needs it to equal its position in activeObjectList.
    /// </summary>
    public void AddObject(P_Object tmpObject) {
        if (!activeObjectListGroupObjectIndex.ContainsKey(tmpObject.objectIndex)) {
            activeObjectListGroupObjectIndex.Add(tmpObject.objectIndex, new List<P_Object>());
        }
        if (!activeObjectListGroupObjectIndex[tmpObject.objectIndex].Contains(tmpObject)) {
            activeObjectListGroupObjectIndex[tmpObject.objectIndex].Add(tmpObject);
        }

        if (!activeFollowObjectListGroupObjectIndex.ContainsKey(tmpObject.objectIndex)) {
            activeFollowObjectListGroupObjectIndex.Add(tmpObject.objectIndex, new List<P_Object>());
        }
        if (!activeFollowObjectListGroupObjectIndex[tmpObject.objectIndex].Contains(tmpObject)) {
            activeFollowObjectListGroupObjectIndex[tmpObject.objectIndex].Add(tmpObject);
        }

        if (!activeObjectList.Contains(tmpObject)) {
            activeObjectList.Add(tmpObject);
        }

        UpdateSpecialEffectObject();
    }

    public void RemoveObject(P_Object tmpObject) {
        if (activeObjectListGroupObjectIndex.ContainsKey(tmpObject.objectIndex) &&
            activeObjectListGroupObjectIndex[tmpObject.objectIndex].Contains(tmpObject)) {
            activeObjectListGroupObjectIndex[tmpObject.objectIndex].Remove(tmpObject);
        }
        if (activeFollowObjectListGroupObjectIndex.ContainsKey(tmpObject.objectIndex) &&
            activeFollowObjectListGroupObjectIndex[tmpObject.objectIndex].Contains(tmpObject)) {
            activeFollowObjectListGroupObjectIndex[tmpObject.objectIndex].Remove(tmpObject);
        }

        // Removes by stored position, not by reference. Later entries are then decremented, e.g.
        // removing index 2 from five objects turns the old indices 3 and 4 into 2 and 3.
        activeObjectList.RemoveAt(tmpObject.index);

        for (int i = tmpObject.index; i < activeObjectList.Count; i++) {
            activeObjectList[i].index = activeObjectList[i].index - 1;
        }

        UpdateSpecialEffectObject();
    }

    /// <summary>
    /// Sums happyEffect over every active object whose objectIndex is listed. Unknown indices add
    /// nothing, and a repeated index counts twice: [5,5] with two objects of 0.1 each gives 0.4.
    /// </summary>
    public float GetBonusCoinPercent(int[] tmpObjectIndex) {
        float returnPercent = 0;

        for (int i = 0; i < tmpObjectIndex.Length; i++) {
            if (activeObjectListGroupObjectIndex.ContainsKey(tmpObjectIndex[i])) {
                for (int j = 0; j < activeObjectListGroupObjectIndex[tmpObjectIndex[i]].Count; j++) {
                    returnPercent += activeObjectListGroupObjectIndex[tmpObjectIndex[i]][j].happyEffect;
                }
            }
        }

        return returnPercent;
    }

    public void AddLive(LiveType tmpType, P_Live tmpLive) {
        activeLiveList[tmpType].Add(tmpLive);
    }

    /// <summary>
    /// Deactivates the GameObject, removes it, then shifts the later lives' indices down by one to
    /// keep index equal to position.
    /// </summary>
    public void RemoveLive(LiveType tmpType, int tmpIndex) {
        activeLiveList[tmpType][tmpIndex].gameObject.SetActive(false);

        activeLiveList[tmpType].RemoveAt(tmpIndex);

        for (int i = tmpIndex; i < activeLiveList[tmpType].Count; i++) {
            activeLiveList[tmpType][i].index = activeLiveList[tmpType][i].index - 1;
        }
    }

    /// <summary>
    /// Removes the first live with that liveIndex and returns at once, so the foreach never
    /// advances over the modified list. Returns -1 when nothing matches.
    /// </summary>
    public int RemoveLiveUsingLiveIndex(LiveType tmpType, int tmpLiveIndex) {
        foreach (P_Live activeLive in activeLiveList[tmpType]) {
            if (activeLive.liveIndex == tmpLiveIndex) {
                RemoveLive(tmpType, activeLive.index);
                return activeLive.index;
            }
        }

        return -1;
    }

    /// <summary>
    /// Each saved object becomes a CREATE_OBJECT event at z 0; the creation itself happens in
    /// listeners.
    /// </summary>
    void LoadActiveObject() {
        foreach (J_ActiveObjectInfo activeObject in dataManager.dbUser.nowActiveObject) {

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_OBJECT, this, new CreateObject(
                        activeObject.index,
                        activeObject.objectIndex,
                        new Vector3(activeObject.posX, activeObject.posY, 0),
                        activeObject.direction,
                        true));
        }
    }

    void LoadActiveAnimal(LiveType param) {
        foreach (J_ActiveLiveInfo activeLive in dataManager.dbUser.nowActiveLive[param]) {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
                new CreateLive(
                    param,
                    activeLive.index,
                    activeLive.liveIndex,
                    new Vector3(activeLive.posX, activeLive.posY, 0),
                    false,
                    false
                    )
                );
        }
    }

    /// <summary>
    /// Returns the O_Nest on the parent of the first contact on the Nest layer, or null when none
    /// touches.
    /// </summary>
    public O_Nest GetNearNest(Collider2D tmpTargetColl) {
        int tmpCount = tmpTargetColl.GetContacts(contactLiveCollider);

        for (int i = 0; i < tmpCount; i++) {
            if (contactLiveCollider[i].gameObject.layer.Equals(nestLayer)) {
                return contactLiveCollider[i].gameObject.transform.parent.GetComponent<O_Nest>();
            }
        }

        return null;
    }

    /// <summary>
    /// True only strictly left of and above the marker; a position on either marker line counts as
    /// outside.
    /// </summary>
    public bool IsInDesert(Transform tmpTrans) {
        if (tmpTrans.position.x < decideDesertPos.position.x) {
            if (tmpTrans.position.y > decideDesertPos.position.y) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks for another active object with the same objectIndex within happyRangeDist, by full 3D
    /// distance, strict comparison.
    /// </summary>
    public bool IsNearTwoObject(P_Object tmpObject) {
        for (int i = 0; i < activeObjectList.Count; i++) {
            if (activeObjectList[i].objectIndex == tmpObject.objectIndex &&
                activeObjectList[i] != tmpObject) {
                float distXZ = Vector3.Distance(activeObjectList[i].trans.position, tmpObject.trans.position);

                if (distXZ < VarList.happyRangeDist) {
                    return true;
                }
            }
        }


        return false;
    }

    /// <summary>
    /// Returns the first other live of that type and liveIndex within happyRangeDist of the object,
    /// or null.
    /// </summary>
    public P_Live GetAnimalNearObject(P_Live tmpThisLive, P_Object tmpObject, LiveType tmpLiveType, int tmpLiveIndex) {
        for (int i = 0; i < activeLiveList[tmpLiveType].Count; i++) {
            if (activeLiveList[tmpLiveType][i].liveIndex == tmpLiveIndex &&
                activeLiveList[tmpLiveType][i] != tmpThisLive) {
                float distXZ = Vector3.Distance(activeLiveList[tmpLiveType][i].trans.position, tmpObject.trans.position);

                if (distXZ < VarList.happyRangeDist) {
                    return activeLiveList[tmpLiveType][i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Reacts to one contact per call. A same-kind live merges at once, unless liveIndex is at or
    /// past the last entry in liveInfo. Otherwise the rank value picks the target: a listed live
    /// (rank 2) replaces a chosen object (rank 3), but neither is replaced by a later contact of
    /// its own kind. With no listed pair, nothing happens.
    /// </summary>
    public void GetNearAnimal(P_Live tmpLive, Collider2D tmpTargetColl, LiveType tmpLiveType, int tmpLiveIndex) {
        int tmpCount = tmpTargetColl.GetContacts(contactLiveCollider);

        ThingKind thisLive = new ThingKind(0, (int)tmpLiveType, tmpLiveIndex);
        ThingKind contactThing = new ThingKind(-1, -1, -1);
        int contactLiveOrObjectNumber = 4;
        P_Live contactLive = null;
        P_Object contactObject = null;

        for (int i = 0; i < tmpCount; i++) {
            ThingKind tmpKind = new ThingKind(-1, -1, -1);
            P_Live contactTmpLive = null;
            P_Object contactTmpObject = null;

            if (contactLiveCollider[i].gameObject.layer.Equals(liveLayer)) {
                contactTmpLive = contactLiveCollider[i].GetComponent<P_Live>();
                tmpKind = new ThingKind(0, (int)contactTmpLive.liveType, contactTmpLive.liveIndex);
            }
            else if (contactLiveCollider[i].gameObject.layer.Equals(objectLayer)) {
                contactTmpObject = contactLiveCollider[i].GetComponent<P_Object>();
                tmpKind = new ThingKind(1, 0, contactTmpObject.objectIndex);
            }

            // Contacts on layers other than Live and Object keep kind -1 and are skipped.
            if (tmpKind.liveOrObject == -1) {
                continue;
            }
            else if (tmpKind.liveOrObject == 0) {
                if (tmpKind.type == (int)tmpLiveType && tmpKind.index == tmpLiveIndex &&
                    tmpLiveIndex < M_DataManager.Instance.liveInfo[tmpLiveType].Length - 1) {
                    tmpLive.Merge(contactTmpLive);
                    return;
                }
                else if (contactLiveOrObjectNumber >= 3 && 
                    contactPairInfo.ContainsKey(thisLive) && contactPairInfo[thisLive].Contains(tmpKind)) {
                    contactLiveOrObjectNumber = 2;
                    contactThing = tmpKind;
                    contactLive = contactTmpLive;
                    continue;
                }

            }
            else if (tmpKind.liveOrObject == 1) {
                if (contactLiveOrObjectNumber >= 4 && contactPairInfo.ContainsKey(thisLive) && contactPairInfo[thisLive].Contains(tmpKind)) {
                    contactLiveOrObjectNumber = 3;
                    contactThing = tmpKind;
                    contactObject = contactTmpObject;
                    continue;
                }
            }
        }

        // The chosen target gets ContactEvent with this live's kind, and the live records what it
        // is touching.
        if (contactThing.liveOrObject == 0) {
            contactLive.ContactEvent(thisLive);
            tmpLive.nowContactThingKind = contactThing;
            return;
        }
        else if (contactThing.liveOrObject == 1) {
            contactObject.ContactEvent(thisLive);
            tmpLive.nowContactThingKind = contactThing;
            return;
        }
    }

    /// <summary>
    /// Yields one frame before checking, so the check runs on the next frame rather than inside the
    /// event call.
    /// </summary>
    public IEnumerator EditCompleteButtonControlCor() {
        yield return null;
        RealEditCompleteButtonControl();
    }

    /// <summary>
    /// Enables the button only when every set-range collider touches its required layer and none
    /// touches another set-range collider. An empty list enables it. In the tutorial,
    /// isEditCompleteTutorial makes the finger advance once per change between blocked and allowed.
    /// </summary>
    public void RealEditCompleteButtonControl() {
        for (int i = 0; i < SetRangeColliderList.Count; i++) {

            // 캐릭터 배치 가능한 곳 체크
            if (!Physics2D.IsTouchingLayers(SetRangeColliderList[i].coll, groundLayerMask) &&
                SetRangeColliderList[i].setRangeColliderType == SetRangeColliderType.BASIC) {
                uiManager.OnEditCompleteButtonControl(false);
                return;
            }
            else if (!Physics2D.IsTouchingLayers(SetRangeColliderList[i].coll, riverLayerMask) &&
                    SetRangeColliderList[i].setRangeColliderType == SetRangeColliderType.RIVER) {
                uiManager.OnEditCompleteButtonControl(false);
                return;
            }

            if (Physics2D.IsTouchingLayers(SetRangeColliderList[i].coll, setRangeColliderLayerMask)) {
                uiManager.OnEditCompleteButtonControl(false);
                if(UI_InGameUIManager.isTutorial && isEditCompleteTutorial) {
                    uiManager.ClickTutorialFinger();
                    isEditCompleteTutorial = false;
                }
                return;
            }
        }
        if (UI_InGameUIManager.isTutorial && !isEditCompleteTutorial) {
            uiManager.OnEditCompleteButtonControl(true);
            uiManager.ClickTutorialFinger();
            isEditCompleteTutorial = true;
        }
        else {
            uiManager.OnEditCompleteButtonControl(true);
        }
    }

    bool isEditCompleteTutorial = false;
    public void EditCompleteButtonControl() {
        StartCoroutine(EditCompleteButtonControlCor());
    }
}
