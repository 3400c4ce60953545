/*
 * Shows coins per second. Each CHANGE_COIN_PER_SECOND delta is added to a running float that
 * starts at zero, its integer part is saved through the data manager, and the displayed number
 * eases toward it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUICoinPerSecond : MonoBehaviour
{
    public Text coinPerSecondText;

    float nowCoinPerSecond;
    float showCoinPerSecond;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND, OnEvent);
    }

    // Event에 따라서 함수 실행 분리
    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND:
                OnChangeCoinPerSecond((float)param);
                break;
            default:
                break;
        }
    }
    private void Start()
    {
        nowCoinPerSecond = 0;
        coinPerSecondText.text = nowCoinPerSecond.ToString();

        InitEventListener();
    }

    private void OnChangeCoinPerSecond(float param)
    {
        nowCoinPerSecond += param;
        M_DataManager.Instance.OnUpdateNowCoinPerSecond((int)nowCoinPerSecond);
    }

    private void Update()
    {
        if(nowCoinPerSecond != showCoinPerSecond)
        {
            // Lerp with deltaTime * 10 closes a share of the gap each frame. Once the gap is under
            // 9, the display snaps to the target, so the inequality check stops further updates.
            showCoinPerSecond = Mathf.Lerp(showCoinPerSecond, nowCoinPerSecond, Time.deltaTime * 10);
            if(Mathf.Abs(nowCoinPerSecond - showCoinPerSecond) < 9)
            {
                showCoinPerSecond = nowCoinPerSecond;
            }
            coinPerSecondText.text = ((int)Mathf.Floor(showCoinPerSecond)).ToString();
        }
    }
}
