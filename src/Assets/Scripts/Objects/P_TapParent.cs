/*
 * Switches a set of tab panels and tells every tab button which index was clicked. When isOnlyType
 * is false, clicking the open tab closes it and -1 means no tab is open. When isOnlyType is true,
 * exactly one panel stays open, and on each enable, one frame later, every panel is turned off and
 * the last active tab is reopened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P_TapParent : MonoBehaviour
{
    protected int nowActiveIndex=-1;
    public bool isOnlyType;//각 탭의 패널이 무조건 활성화되어있는 타입
    public P_TapButton[] tapButtons;
    public GameObject[] tapPanels;

    public virtual void Awake()
    {
        // This overrides the -1 start, so in normal mode panel 0 counts as open. A first click on
        // 0 closes it, and a click on another tab deactivates panel 0.
        nowActiveIndex = 0;
    }

    private void OnEnable()
    {
        StartCoroutine(OnEnableCor());
    }

    public virtual IEnumerator OnEnableCor()
    {
        yield return null;
        if (isOnlyType)
        {
            for (int i = 0; i < tapPanels.Length; i++)
            {
                tapPanels[i].SetActive(false);
            }

            // nowActiveIndex survives a disable, so re-enabling reopens the last chosen tab rather
            // than tab 0.
            OnTapClick(nowActiveIndex);//탭 패널이 오차지하면 처음은 0번째 탭 눌러진 상태로
        }
    }

    public virtual void OnTapClick(int param)
    {
        if(!isOnlyType)//일반적인 타입 
        {//두 번째 누를 경우 현재 선택된 탭 닫음
            if (nowActiveIndex.Equals(-1))
            {
                tapPanels[param].SetActive(true);
                nowActiveIndex = param;
            }
            else if (nowActiveIndex.Equals(param))
            {
                tapPanels[param].SetActive(false);
                nowActiveIndex = -1;
            }
            else
            {
                tapPanels[nowActiveIndex].gameObject.SetActive(false);
                tapPanels[param].gameObject.SetActive(true);
                nowActiveIndex = param;
            }
        }
        else//그냥 초기 0번 말고는 다 꺼져있는
        {
            // param must be a valid index into tapPanels, because it is not range-checked.
            tapPanels[nowActiveIndex].SetActive(false);
            tapPanels[param].SetActive(true);
            nowActiveIndex = param;
        }

        // Buttons receive the clicked index even when that click closed the panel and left
        // nowActiveIndex at -1.
        for(int i=0;i<tapButtons.Length;i++)
        {
            tapButtons[i].OnTapClick(param);
        }
    }
}
