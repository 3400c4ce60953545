/*
 * Opens and closes the bottom tab panels by sliding them with DOTween, and tracks the open one in
 * nowActiveIndex, where -1 means none is open. Awake records the first panel's resting position as
 * the closed position. Start registers for the bottom-tab control event and hides every panel one
 * frame later. Clicks and the close event both go through OnTapClick, which also passes the index
 * on to every tab button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using NorvelixLibrary;

public class UI_InGameUIBottomTapParent : P_TapParent
{
    public Image navShadow;

    Vector3 tapPanelStartPos;

    void Awake()
    {
        // Every panel slides back to this y when it closes, so each panel closes to the first
        // panel's starting height.
        tapPanelStartPos = tapPanels[0].transform.localPosition;
    }

    IEnumerator Start()
    {
        InitEventListener();
        yield return null;
        foreach (var i in tapPanels)
        {
            i.SetActive(false);
        }
    }

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.CONTROL_ACTIVE_BOTTOM_TAP, OnEvent);
    }

    // Event에 따라서 함수 실행 분리
    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.CONTROL_ACTIVE_BOTTOM_TAP:
                OnControlActiveBottomTap((bool)param);
                break;
            default:
                break;
        }
    }

    private void OnControlActiveBottomTap(bool param)
    {
        if (!param)
        {
            // A false param closes the open panel by clicking its own index again, which takes the
            // close branch. A true param does nothing.
            if (nowActiveIndex != -1)
            {
                OnTapClick(nowActiveIndex);
                nowActiveIndex = -1;
            }
        }
    }

    // nowActiveIndex는 이 스크립트가 중재.
    public override void OnTapClick(int param)
    {
        M_SoundManager.Instance.click.Play();

        if (nowActiveIndex.Equals(-1))
        {
            navShadow.gameObject.SetActive(true);
            // DOKill stops any running fade or slide first, so the new tween does not compete with
            // one still in progress.
            navShadow.DOKill();
            navShadow.DOFade(0.7f, 0.3f);
            
            tapPanels[param].gameObject.SetActive(true);
            tapPanels[param].transform.DOKill();
            tapPanels[param].transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutExpo);
            nowActiveIndex = param;            
        }
        else if (nowActiveIndex.Equals(param))
        {
            navShadow.gameObject.SetActive(false);
            navShadow.DOKill();
            navShadow.DOFade(0, 0);
            
            tapPanels[param].transform.DOKill();
            tapPanels[param].transform.DOLocalMoveY(tapPanelStartPos.y, 0.4f).SetEase(Ease.OutCubic).OnComplete(() => tapPanels[param].SetActive(false));
            
            nowActiveIndex = -1;
        }
        else
        {
            // The old index is copied because nowActiveIndex is reassigned below, before the
            // OnComplete callback runs.
            int tmp = nowActiveIndex;
            tapPanels[nowActiveIndex].transform.DOKill();
            tapPanels[nowActiveIndex].transform.DOLocalMoveY(tapPanelStartPos.y, 0.4f).SetEase(Ease.OutCubic).OnComplete(() => tapPanels[tmp].SetActive(false));
            
            tapPanels[param].gameObject.SetActive(true);
            tapPanels[param].transform.DOKill();
            tapPanels[param].transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutExpo);
            nowActiveIndex = param;          
        }
        foreach (P_TapButton tapButton in tapButtons)
        {
            tapButton.OnTapClick(param);
        }
    }
}
