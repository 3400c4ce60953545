/*
 * Spawns gold effects at random points inside a rectangle while enabled. OnEnable starts two
 * independent loops, each posting CREATE_GOLD_EFFECT every 1 to 3 seconds. OnDisable stops both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary;

public class O_GoldEffect : MonoBehaviour
{
    public Transform createPosLeftTop;
    public Transform createPosRightBottom;

    public IEnumerator StartEffect()
    {
        while (true)
        {
            // y is drawn from bottom to top, so the two anchors must keep their top-left and
            // bottom-right roles.
            Vector3 tmp = new Vector3(
                Random.Range(createPosLeftTop.position.x, createPosRightBottom.position.x),
                Random.Range(createPosRightBottom.position.y, createPosLeftTop.position.y),
                transform.position.z
                );

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_GOLD_EFFECT, this, tmp);

            yield return new WaitForSeconds(Random.Range(1f,3f));
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        StartCoroutine(StartEffect());
        StartCoroutine(StartEffect());
    }
}
