/*
 * Handles touches on the in-game panel. A press raycasts at the pointer's world position and,
 * depending on the game state, picks a live creature, nest or placeable object. A drag moves the
 * picked item by the pointer's world-space offset from the press. A release, seen by Update
 * polling mouse button 0 or forced by CameraZoomStart, ends the selection and may open an egg or
 * nest panel. Camera panning through leanCameraMove is enabled on each press and turned off when
 * something is picked or the button is released. Each press also opens a half-second window in
 * which DoubleTap is passed on to the camera script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_InGameTouchPanel : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    public UI_InGameUIManager uiManager;

    /// <summary>
    /// Pointer world position taken at the press; OnDrag subtracts it from the current pointer
    /// position to get the drag offset.
    /// </summary>
    private Vector3 firstTouchPos;
    /// <summary>
    /// Item position taken at the press. OnDrag places the item at this plus the pointer offset, so
    /// it keeps its distance from the finger: item at (2,1), press at (0,0), pointer now at (1,3)
    /// gives (3,4).
    /// </summary>
    private Vector3 firstTouchObjectPos;

    // 쓸 스크립트들
    private M_DataManager dataManager;

    public Camera mainCamera;
    private Transform mainCameraTrans;
    private O_MainCamera mainCameraScript;

    // 드래그 대상
    private O_FishEgg nowSelectFishEgg;
    private P_Live nowSelectLive;
    private P_Object nowSelectObject;
    private O_Nest nowSelectNest;

    public Lean.Touch.LeanCameraMove leanCameraMove;
    /// <summary>
    /// Set by CameraZoomStart and cleared on mouse-button release. While it is true, OnPointerDown
    /// skips both picking branches.
    /// </summary>
    private bool isNowZoom;
    public bool isPosslbleCameraZoom;

    private Coroutine isPossibleCameraZoomCor;

    /// <summary>
    /// The egg's position at the press. OnPointerUp compares it with the release position to tell a
    /// tap from a drag.
    /// </summary>
    private Vector2 firstEggTouchDownPos;

    private int objectLayerMask;
    private int liveAndMixEggNestLayerMask;

    // Event 초기화
    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.SET_IS_POSSIBLE_CAMERA_ZOOM, OnEvent);
    }

    // Event에 따라서 함수 실행 분리
    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.SET_IS_POSSIBLE_CAMERA_ZOOM:
                OnSetIsPossibleCameraZoom((bool)param);
                break;
            default:
                break;
        }
    }

    private void OnSetIsPossibleCameraZoom(bool param)
    {
        isPosslbleCameraZoom = param;
    }

    private void Start()
    {
        InitEventListener();
    }

    /// <summary>
    /// Opens the double-tap zoom window for 0.5 seconds, then closes it and clears the stored
    /// handle so OnPointerDown knows nothing is running.
    /// </summary>
    public IEnumerator IsPossibleCameraZoomCor()
    {
        isPosslbleCameraZoom = true;

        yield return new WaitForSeconds(0.5f);

        isPosslbleCameraZoom = false;

        isPossibleCameraZoomCor = null;
        yield break;
    }

    public void DoubleTap(Lean.Touch.LeanFinger param)
    {
        if (isPosslbleCameraZoom)
        {
            // DoubleTap forwards to the camera only inside the press window, and only when picking
            // an item has not closed it.
            mainCameraScript.DoubleTap(param);
        }
    }

    private void Awake()
    {
        objectLayerMask = LayerMask.GetMask(new string[] { "Object" });
        // The GoldFruit tag check in OnPointerDown only sees colliders on these two layers.
        liveAndMixEggNestLayerMask = LayerMask.GetMask(new string[] { "Live", "Nest" });

        dataManager = M_DataManager.Instance;
        mainCameraTrans = mainCamera.transform;
        mainCameraScript = mainCamera.GetComponent<O_MainCamera>();
    }

    private void Update()
    {
        // The class implements down and drag handlers but no pointer-up handler, so release is
        // detected here by polling. Panning and zoom state reset on every release, but OnPointerUp
        // runs only when something is selected.
        if (Input.GetMouseButtonUp(0))
        {
            leanCameraMove.isPossibleExecute = false;
            isNowZoom = false;
            if (nowSelectLive != null || nowSelectObject != null || nowSelectFishEgg != null || nowSelectNest != null)
            {
                OnPointerUp();
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // Restarting the coroutine gives each new press a full 0.5-second window instead of ending
        // early from an earlier press's timer.
        if (isPossibleCameraZoomCor != null)
        {
            StopCoroutine(isPossibleCameraZoomCor);
        }
        isPossibleCameraZoomCor = StartCoroutine(IsPossibleCameraZoomCor());

        leanCameraMove.isPossibleExecute = true;

        // A raycast with a zero direction and zero distance acts as a point test, returning the
        // collider under this position.
        Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

        GameState nowGameState = O_GameFlow.Instance.nowGameState;

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CONTROL_ACTIVE_BOTTOM_TAP, this, false);

        // 일반상태일때, 동물상태 확인하는 것
        if (nowGameState.Equals(GameState.NORMAL) && !isNowZoom)
        {            
            // 클릭한 위치에 동물이 있는지 확인
            RaycastHit2D touchedLive = Physics2D.Raycast(mousePos, Vector2.zero, 0f, liveAndMixEggNestLayerMask);
            if (touchedLive.collider != null)
            {
                // This is a separate if, so a GoldFruit hit opens its panel and then falls through
                // the Live/Nest checks below.
                if (touchedLive.collider.tag.Equals("GoldFruit"))
                {
                    uiManager.ClickAcitveGoldApplePanel();
                }
                if (touchedLive.collider.tag.Equals("Live"))
                {
                    nowSelectLive = touchedLive.collider.gameObject.GetComponent<P_Live>();
                    isPosslbleCameraZoom = false;
                    nowSelectLive.TouchDown();
                    leanCameraMove.isPossibleExecute = false;
                    firstTouchPos = Camera.main.ScreenToWorldPoint(data.position);
                    firstTouchObjectPos = nowSelectLive.trans.position;
                    if (nowSelectLive.liveType == LiveType.EGG)
                    {
                        firstEggTouchDownPos = nowSelectLive.trans.position;
                    }
                }
                else if (touchedLive.collider.tag.Equals("Nest"))
                {
                    // The nest's collider sits on a child object; the O_Nest component is read
                    // from its parent.
                    nowSelectNest = touchedLive.collider.gameObject.transform.parent.GetComponent<O_Nest>();
                }
                
            }
        }
        // 에디트 상태일때, 오브젝트 상태 확인하는 것
        else if (nowGameState.Equals(GameState.EDIT) && !isNowZoom)
        {
            // 클릭한 위치에 오브젝트가 있는지 확인
            RaycastHit2D touchedObject = Physics2D.Raycast(mousePos, Vector2.zero, 0f, objectLayerMask);
            if (touchedObject.collider != null)
            {
                if (touchedObject.collider.tag.Equals("Object"))
                {
                    nowSelectObject = touchedObject.collider.gameObject.GetComponent<P_Object>();
                    isPosslbleCameraZoom = false;
                    nowSelectObject.TouchDown();
                    leanCameraMove.isPossibleExecute = false;
                    firstTouchPos = Camera.main.ScreenToWorldPoint(data.position);
                    firstTouchObjectPos = nowSelectObject.trans.position;
                }
                else
                {
                    // In edit mode, a press on anything other than a tagged Object, including
                    // empty space, posts the event that hides the remove-object button.
                    M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);
                }
            }
            else
            {
                M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);
            }
        }

        // Panning is still enabled only when nothing was picked, so an empty-space press stops any
        // running camera double-tap.
        if (leanCameraMove.isPossibleExecute)
        {
            mainCameraScript.DoubleTapStop();
        }
    }

    /// <summary>
    /// Releases whichever items are selected and clears each reference, so the next press starts
    /// with no selection.
    /// </summary>
    public void OnPointerUp()
    {
        // 마우스를 땠을 때, 선택한(드래그한) 동물들 선택 해제
        if (nowSelectLive != null)
        {
            nowSelectLive.TouchUp();
            if (nowSelectLive.liveType == LiveType.EGG)
            {
                // An egg whose position is unchanged since the press counts as a tap and opens the
                // egg click panel; a dragged egg does not.
                if (firstEggTouchDownPos == (Vector2)nowSelectLive.trans.position)
                {
                    uiManager.ClickAcitveEggClickPanel(nowSelectLive.gameObject.GetComponent<O_Egg>());
                }
            }
            nowSelectLive = null;
        }
        // 마우스를 땠을 때, 선택한(드래그한) 오브젝트 선택 해제
        if (nowSelectObject != null)
        {
            nowSelectObject.TouchUp();
            nowSelectObject = null;
        }

        // 마우스를 땠을 때, 선택한(드래그한) 물고기 선택 해제
        if (nowSelectFishEgg != null)
        {
            nowSelectFishEgg.TouchUp();
            nowSelectFishEgg = null;
        }

        if (nowSelectNest != null)
        {
            // An activeEggIndex of -1 means the nest has no egg, so no panel opens.
            if (nowSelectNest.activeEggIndex != -1)
            {
                uiManager.ClickAcitveEggPanel(nowSelectNest);
            }
            nowSelectNest = null;
        }
        isNowZoom = false;
    }

    // ▶▶ 현재 선택되어있는 녀석을 옮기기
    public void OnDrag(PointerEventData data)
    {
        // 선택된 live가 있을경우, 이동시키기
        if (nowSelectLive != null)
        {
            // 화면상 이동변위
            Vector3 tmpMove = Camera.main.ScreenToWorldPoint(data.position) - firstTouchPos;
            // The offset is measured in world space, so the item follows the finger at any camera
            // zoom level.
            nowSelectLive.trans.position = firstTouchObjectPos + tmpMove;
        }

        // 선택된 오브젝트가 있을경우, 이동시키기
        if (nowSelectObject != null)
        {
            // 화면상 이동변위
            Vector3 tmpMove = Camera.main.ScreenToWorldPoint(data.position) - firstTouchPos;
            nowSelectObject.trans.position = firstTouchObjectPos + tmpMove;
        }

        // 선택된 물고기가 있을경우, 이동시키기
        if (nowSelectFishEgg != null)
        {
            // 화면상 이동변위
            Vector3 tmpMove = Camera.main.ScreenToWorldPoint(data.position) - firstTouchPos;
            nowSelectFishEgg.trans.position = firstTouchObjectPos + tmpMove;
        }
    }

    /// <summary>
    /// Drops any current selection before zooming and sets isNowZoom, so presses do not pick items
    /// again until the mouse button is released.
    /// </summary>
    public void CameraZoomStart()
    {
        // 버튼 비활성 이벤트
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);
        OnPointerUp();
        isNowZoom = true;
    }
}
