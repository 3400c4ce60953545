/*
 * Plays a reward-collect animation when a SHOW_GET_REWARD event arrives, and the event's bool
 * picks hearts or gems. Start registers the listener and caches each panel's children. The
 * coroutine scatters every cached child to a random point between the two camera corner
 * transforms, tweens each one to the matching UI icon over `time` seconds, shows the panel a frame
 * later, and hides it after another `time` seconds.
 */
using System.Collections;
using System.Collections.Generic;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using DG.Tweening;
using UnityEngine;

public class UI_GetRewardPanel : MonoBehaviour
{
    public Transform uiHeart;
    public Transform uiGem;

    public Transform cameraTopLeft;
    public Transform cameraBottomRight;

    public Transform heartPanel;
    public Transform gemPanel;

    private Transform[] heart;
    private Transform[] gem;

    public float time;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.SHOW_GET_REWARD, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.SHOW_GET_REWARD:
                // The param must be a boxed bool, because a null or any other type fails at this
                // cast.
                OnShowGetReward((bool)param);
                break;
        }
    }

    private void Start()
    {
        InitEventListener();
        // The children are cached once here, so children added to either panel later are never
        // animated.
        heart = new Transform[heartPanel.childCount];
        for (int i = 0; i < heartPanel.childCount; i++)
        {
            heart[i] = heartPanel.GetChild(i);
        }

        gem = new Transform[gemPanel.childCount];
        for (int i = 0; i < gemPanel.childCount; i++)
        {
            gem[i] = gemPanel.GetChild(i);
        }
    }

    public void OnShowGetReward(bool isHeart)
    {
        StartCoroutine(Cor(isHeart));
    }

    public IEnumerator Cor(bool isHeart)
    {
        if (isHeart)
        {
            for (int i = 0; i < heart.Length; i++)
            {
                // x is drawn from left to right and y from bottom to top, so every point falls
                // inside the corner rectangle while z is kept.
                heart[i].transform.position = new Vector3(Random.Range(cameraTopLeft.position.x, cameraBottomRight.position.x),
                    Random.Range(cameraBottomRight.position.y, cameraTopLeft.position.y), heart[i].transform.position.z);
                heart[i].DOMove(uiHeart.position, time).SetEase(Ease.InBack);
            }
            yield return null;
            // The panel is switched on only after a frame, by which time every child has its new
            // start point and tween.
            heartPanel.gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < gem.Length; i++)
            {
                gem[i].transform.position = new Vector3(Random.Range(cameraTopLeft.position.x, cameraBottomRight.position.x),
                    Random.Range(cameraBottomRight.position.y, cameraTopLeft.position.y), gem[i].transform.position.z);
                gem[i].DOMove(uiGem.position, time).SetEase(Ease.InBack);

            }
            yield return null;
            gemPanel.gameObject.SetActive(true);
        }
        // The wait equals the tween length, so the panel hides about when the last piece arrives
        // at the icon.
        yield return new WaitForSeconds(time);
        if (isHeart)
        {
            heartPanel.gameObject.SetActive(false);
        }
        else
        {
            gemPanel.gameObject.SetActive(false);
        }
    }
}
