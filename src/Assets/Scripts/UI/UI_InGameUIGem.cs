/*
 * Tracks the gem count as an int loaded from saved user data. Each GAIN_GEM_UI delta is added and
 * the new total is saved. Then AFTER_GAIN_GEM is posted and a coroutine restarts to ease the shown
 * number toward the total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUIGem : MonoBehaviour
{
    public Text gemText;

    int nowGem; // 양산형 재화
    int showGem;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_GEM_UI, OnEvent);
    }

    // Event에 따라서 함수 실행 분리
    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_GEM_UI:
                OnGainGemUi((int)param);
                break;
            default:
                break;
        }
    }

    private void OnGainGemUi(int param)
    {
        nowGem += param;

        M_DataManager.Instance.OnUpdateNowGem(nowGem);

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_GEM, this, null);

        // Stopping every coroutine first leaves only one easing loop running after each gain.
        StopAllCoroutines();
        StartCoroutine(SetCoin());
    }
    void Start()
    {
        InitEventListener();

        nowGem = M_DataManager.Instance.dbUser.nowGem;
        showGem = M_DataManager.Instance.dbUser.nowGem;

        gemText.text = showGem.ToString();
    }

    public IEnumerator SetCoin()
    {
        while (true)
        {
            if (showGem != nowGem)
            {
                // The lerp result is cut to int, so going from 0 to 1000 with a factor of 0.16
                // first shows 160. A gap under 50 snaps to nowGem, so the next pass finds the two
                // values equal and leaves the loop.
                showGem = (int)Mathf.Lerp(showGem, nowGem, Time.deltaTime * 10);
                if (Mathf.Abs(nowGem - showGem) < 50)
                {
                    showGem = nowGem;
                }
                gemText.text = showGem.ToString();
            }
            else break;
            yield return null;
        }
    }
}
