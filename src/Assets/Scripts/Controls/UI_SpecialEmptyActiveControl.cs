/*
 * Each time this component is enabled it waits one frame, then shows the empty-state object only
 * when the active SPECIAL live list is empty; disabling hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_SpecialEmptyActiveControl : MonoBehaviour
{
    public GameObject emptyObject;

    private void OnEnable()
    {
        StartCoroutine(Cor());   
    }

    public IEnumerator Cor()
    {
        yield return null;

        emptyObject.SetActive((O_GameFlow.Instance.activeLiveList[LiveType.SPECIAL].Count <= 0));
    }

    private void OnDisable()
    {
        emptyObject.SetActive(false);
    }
}
