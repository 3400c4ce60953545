/*
 * Shows the time-limited sale panel and ticks its hours, minutes and seconds countdown once per
 * second. The user's package state chooses which content object is shown and which stored finish
 * time is counted down. When no time remains, the panel closes through the UI manager and the
 * countdown stops; disabling also stops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class UI_InGameUITimeSaleElement : MonoBehaviour
{
    public UI_InGameUIManager uiManager;
    public GameObject[] timeSaleContent;

    public Text[] timeSaleTimeText;


    private void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        int tmpPackageState = M_DataManager.Instance.dbUser.nowPackageState;

        // State 0 or 1 shows the first content and 2 or 3 the second; higher states leave both
        // objects as they were.
        if(tmpPackageState <= 1)
        {
            timeSaleContent[0].SetActive(true);
            timeSaleContent[1].SetActive(false);
        }
        else if(tmpPackageState <= 3)
        {
            timeSaleContent[0].SetActive(false);
            timeSaleContent[1].SetActive(true);
        }
      

        // Started on every enable; OnDisable stops it so only one timer runs.
        StartCoroutine(StartTimer());
    }


    public IEnumerator StartTimer()
    {
        // One WaitForSeconds instance is reused for every tick.
        WaitForSeconds tmpWait = new WaitForSeconds(1f);


        while (true)
        {
            // The default is about minus one second, so a state below 1 makes the panel close on
            // the first tick.
            TimeSpan tmp = UnbiasedTime.Instance.Now() - UnbiasedTime.Instance.Now().AddSeconds(1);

            int tmpPackageState = M_DataManager.Instance.dbUser.nowPackageState;
            // State 3 and above counts down to package1FinishTime, states 1 and 2 to
            // package0FinishTime.
            if (tmpPackageState >= 3)
            {
                tmp = M_DataManager.Instance.dbUser.package1FinishTime - UnbiasedTime.Instance.Now();
            }
            else if(tmpPackageState >= 1)
            {
                tmp = M_DataManager.Instance.dbUser.package0FinishTime - UnbiasedTime.Instance.Now();
            }
           

            // As soon as the finish time has passed, the panel is closed and the loop ends.
            if (tmp.TotalSeconds < 0)
            {
                uiManager.ClickInactiveTimeSalePanel();
                break;
            }
            else
            {
                // Each part is padded to two digits; e.g. 2 h 5 min 30 s shows "02", "05", "30".
                if (tmp.Hours < 10)
                {
                    timeSaleTimeText[0].text = "0" + tmp.Hours.ToString();
                }
                else
                {
                    timeSaleTimeText[0].text = tmp.Hours.ToString();
                }


                if (tmp.Minutes < 10)
                {
                    timeSaleTimeText[1].text = "0" + tmp.Minutes.ToString();
                }
                else
                {
                    timeSaleTimeText[1].text = tmp.Minutes.ToString();
                }

                if (tmp.Seconds < 10)
                {
                    timeSaleTimeText[2].text = "0" + tmp.Seconds.ToString();
                }
                else
                {
                    timeSaleTimeText[2].text = tmp.Seconds.ToString();
                }
            }


            yield return tmpWait;
        }
    }
    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
