/*
 * Swims the object one unit right and back along local x while enabled, flipping its x scale to
 * face the way it travels, with random 1–3 s legs and pauses.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class O_FishInObject : MonoBehaviour
{
    float startPosX;
    float endPosX;

    Transform trans;

    private void Awake()
    {
        trans = transform;
        startPosX = transform.localPosition.x;
        endPosX = startPosX + 1f;
    }

    public IEnumerator Move()
    {
        while (true)
        {
            trans.localScale = new Vector3(1f, 1f, 1f);
            float tmpTime1 = Random.Range(1f, 3f);
            trans.DOLocalMoveX(endPosX, tmpTime1);
            // Waits out the travel time plus a random pause; for example, 2 s of travel and a 1.5
            // s pause wait 3.5 s before turning.
            yield return new WaitForSeconds(tmpTime1 + Random.Range(1f, 3f));
            trans.localScale = new Vector3(-1f, 1f, 1f);
            float tmpTime2 = Random.Range(1f, 3f);
            trans.DOLocalMoveX(startPosX, tmpTime2);
            yield return new WaitForSeconds(tmpTime2 + Random.Range(1f, 3f));
        }
    }

    private void OnEnable()
    {
        StartCoroutine(Move());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
