/*
 * Keeps the player's coin total as a BigInteger and animates the shown amount toward it.
 * GAIN_COIN_UI events carry float deltas, which collect in a fractional buffer. Whole coins move
 * into nowCoin, and the total is saved through the data manager. After that, AFTER_GAIN_COIN is
 * posted and the counting coroutine restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUICoin : MonoBehaviour
{
    public Text coinText;

    Keiwando.BigInteger.BigInteger nowCoin; // 액수
    Keiwando.BigInteger.BigInteger showCoin;

    float tmpCoin; //i+5원이라는 돈이 들어왓는데, 다른 비동기적인 코드들이 돌아서 i+5보다 적은돈이 저장될 수 있으니, i+5까지 다신 못가게 저장하는 용도.

    Coroutine setCoinCor;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, OnEvent);
    }

    // Event에 따라서 함수 실행 분리
    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI:
                OnGainCoinUi((float)param);
                break;
            default:
                break;
        }
    }

    private void OnGainCoinUi(float param)
    {
        // Only whole coins move into nowCoin. Gaining 2.7 and then 0.5 adds 2 with 0.7 left, then
        // adds 1 with 0.2 left. Negative amounts floor downward, so -1.5 takes 2 and leaves 0.5.
        tmpCoin += param;

        if (Mathf.Abs(tmpCoin) >= 1.0f)
        {
            float tmpFloor = Mathf.Floor(tmpCoin);
            nowCoin += (int)tmpFloor;
            tmpCoin -= tmpFloor;
        }

        //! 로컬에 저장되는 양과, 내가 실제로 계산을 위해서 쓰는 양이 다름
        M_DataManager.Instance.OnUpdateNowCoin(nowCoin);

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_COIN, this, null);

        StopAllCoroutines();

        if (setCoinCor != null)
        {
            StopCoroutine(setCoinCor);
        }
        setCoinCor = StartCoroutine(SetCoin());
    }

    void Start()
    {
        InitEventListener();

        nowCoin = M_DataManager.Instance.dbUser.nowCoin;
        showCoin = M_DataManager.Instance.dbUser.nowCoin;
        tmpCoin = 0;

        coinText.text = showCoin.ToString();
    }

    // 코인 증가 카운팅(프프프프프) 애니메이션
    public IEnumerator SetCoin()
    {
        // The step is a thirtieth of the gap, taken before the sign is dropped so it keeps its
        // direction. A gap of 300 climbs by 10 each frame until 30 or less remains, then snaps to
        // nowCoin.
        Keiwando.BigInteger.BigInteger tmp = nowCoin - showCoin;
        Keiwando.BigInteger.BigInteger tmp2 = tmp / 30;
        if (tmp < 0)
        {
            tmp = -tmp;
        }
            while (true)
        {
            if (tmp > 30)
            {
                showCoin += tmp2;
                coinText.text = showCoin.ToString();
                tmp = nowCoin - showCoin;
                if(tmp < 0)
                {
                    tmp = -tmp;
                }
            }
            else
            {
                showCoin = nowCoin;
                coinText.text = showCoin.ToString();
                setCoinCor = null;
                yield break;
            }
            yield return null;
        }
    }
}
