/*
 * Runs the gold-fruit appear and hide cycle on one shared GameObject. Start only registers the
 * INACTIVE_GOLD_APPLE listener; the cycle starts when StartGoldFruitCor is called. On that event,
 * the running cycle is stopped, the fruit is hidden and a fresh cycle begins, so the cooldown
 * restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary;
using DG.Tweening;

public class O_GoldFruitManager : MonoBehaviour
{
    public Transform createTopLeft;
    public Transform createBottomRight;

    public GameObject goldFruit;

    private void InitEventListener() {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.INACTIVE_GOLD_APPLE, OnEvent);
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case EnumList.EVENT_TYPE.INACTIVE_GOLD_APPLE: {
                    OnInactiveGoldApple();
                    break;
                }
        }
    }

    private void Start() {
        InitEventListener();
    }

    void OnInactiveGoldApple() {
        StopAllCoroutines();
        goldFruit.SetActive(false);
        StartGoldFruitCor();
    }

    public void StartGoldFruitCor() {
        StartCoroutine(StartCor());
    }

    /// <summary>
    /// Each round waits goldFruitCooltime and places the fruit at a random point at scale zero. The
    /// birth effect goes 0.5 below that point. The fruit then grows over 0.2 s, stays
    /// goldFruitActiveTime, and shrinks over 0.1 s before hiding.
    /// </summary>
    public IEnumerator StartCor()
    {
        while (true)
        {
            yield return new WaitForSeconds(VarList.goldFruitCooltime);
            goldFruit.transform.localScale = Vector3.zero;

            goldFruit.transform.position = new Vector3(
                    Random.Range(createTopLeft.position.x, createBottomRight.position.x),
                    Random.Range(createBottomRight.position.y, createTopLeft.position.y),
                    goldFruit.transform.position.z
                    );

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_BIRTH_EFFECT, this, goldFruit.transform.position - new Vector3(0, 0.5f, 0));



            goldFruit.SetActive(true);
            M_SoundManager.Instance.gain.Play();
            goldFruit.transform.DOScale(1, 0.2f);

            yield return new WaitForSeconds(VarList.goldFruitActiveTime);
            goldFruit.transform.DOScale(0, 0.1f);

            yield return new WaitForSeconds(0.1f);
            goldFruit.SetActive(false);
        }
    }
}
