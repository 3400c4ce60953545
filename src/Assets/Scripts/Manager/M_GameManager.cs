/*
 * Persistent singleton that keeps the screen awake, sets a 60 fps target, drives scene changes and
 * runs day checks. A CHANGE_SCENE event clears every listener except
 * INIT_EVENT_LISTENER_IN_MANAGER, loads the scene asynchronously, then posts that init event so
 * listeners register again. On resume from pause it waits three frames, then re-runs the day check
 * and reward notifications.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using NorvelixLibrary;

public class M_GameManager : MonoBehaviour, IEventListener {
    private static M_GameManager instance = null;
    public static M_GameManager Instance {
        get {
            return(instance);
        }

        set {
        }
    }

    private void Awake() {
        if( instance == null ) {
            instance = this;
            // DontDestroyOnLoad keeps SceneLoading running across the load, because a coroutine
            // stops when its object is destroyed.
            DontDestroyOnLoad(gameObject);
            AfterAwake();
        } else {
            DestroyImmediate(gameObject);
            DestroyImmediate(this);
        }
    }

    private void AfterAwake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
    }

    private void InitEventListener() {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CHANGE_SCENE, OnEvent);
    }

    private void Start() {
        // The init listener is registered once and is the only one RemoveAllExceptEvent keeps, so
        // it is how CHANGE_SCENE gets added back after every load.
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.INIT_EVENT_LISTENER_IN_MANAGER, OnEvent);
        InitEventListener();

        CheckClearDayAchievement();
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch( eventType ) {
            case EnumList.EVENT_TYPE.INIT_EVENT_LISTENER_IN_MANAGER:
                OnInitEventListenerInManager();
                break;
            case EnumList.EVENT_TYPE.CHANGE_SCENE:
                // param must be a boxed int; any other type, or null, throws on this cast.
                OnChangeScene((int)param);
                break;
            default :
                break;
        }
    }

    private void OnInitEventListenerInManager() {
        InitEventListener();
    }

    public void OnChangeScene(int sceneNum) {
        // This also removes this manager's own CHANGE_SCENE listener, which returns through
        // OnInitEventListenerInManager when SceneLoading posts the init event.
        M_EventManager.Instance.RemoveAllExceptEvent(NorvelixLibrary.EnumList.EVENT_TYPE.INIT_EVENT_LISTENER_IN_MANAGER);

        StartCoroutine(SceneLoading(sceneNum));
    }

    public IEnumerator SceneLoading(int sceneNum) {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneNum);

        while(!async.isDone) {
            yield return null;
        }

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.INIT_EVENT_LISTENER_IN_MANAGER, this);
    }

    public void OnApplicationPause(bool tmpIsPause) {
        if(tmpIsPause) {
            M_DataManager.Instance.OnUpdateLastQuitTime();
        } else {
            // Only one resume coroutine runs; a quick pause and resume replaces the pending one.
            if(pauseCor!= null) {
                StopCoroutine(pauseCor);
            }
            
            pauseCor = StartCoroutine(ApplicationPause());
        }
    }

    Coroutine pauseCor;

    public IEnumerator ApplicationPause() {
        yield return null;
        yield return null;
        yield return null;

        CheckClearDayAchievement();
        if(M_DataManager.Instance.dbUser.isCompleteTutorial) {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHECK_UNCONNECTED_REWARD, this);
        }
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, (this));

        pauseCor = null;
    }

    public void OnApplicationQuit() {
        M_DataManager.Instance.OnUpdateLastQuitTime();
    }

    public void CheckClearDayAchievement() {
        // Compares calendar dates only. Quitting at 23:50 and resuming at 00:10 gives Days = 1 and
        // triggers the check, while 00:10 to 23:50 on the same day gives 0.
        if((UnbiasedTime.Instance.Now().Date - M_DataManager.Instance.dbUser.lastQuitTime.Date).Days > 0) {
            M_DataManager.Instance.OnUpdateHomeTreeLevelUsingDayAchievement(M_DataManager.Instance.dbUser.nowHomeTreeLevel);                    
            M_DataManager.Instance.OnUpdateNowDayAchievementClear();

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_CLEAR_DAY_ACHIEVEMENT, this);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this);
        }
    }
}
