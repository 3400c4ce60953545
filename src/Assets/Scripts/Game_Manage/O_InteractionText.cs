/*
 * Shows a floating text that fades in, drifts from the shared start anchor to the end anchor,
 * fades out and deactivates itself. OnEnable and OnDisable kill tweens and reset alpha to zero, so
 * a reactivated text starts invisible at the start point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class O_InteractionText : MonoBehaviour
{
    public Text contentText;

    public void Init(string tmpText, Color tmpColor, float tmpTime)
    {
        contentText.color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 0);
        contentText.text = tmpText;
        StartCoroutine(MoveCor(tmpTime));
    }

    /// <summary>
    /// Total life is tmpTime, e.g. 2 s: fade in over 0.0–0.5 s, fade out over 1.5–2.0 s,
    /// deactivated at 2 s.
    /// </summary>
    public IEnumerator MoveCor(float tmpTime)
    {
        transform.localPosition = UI_InGameUIManager.InteractionTextStartPos.localPosition;
        contentText.DOKill();
        contentText.DOFade(1, 0.5f);
        transform.DOLocalMove(UI_InGameUIManager.InteractionTextEndPos.localPosition, tmpTime).SetEase(Ease.InOutQuad);

        yield return new WaitForSeconds(tmpTime - 0.5f);
        contentText.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        contentText.DOKill();
        contentText.DOFade(0, 0);
        transform.localPosition = UI_InGameUIManager.InteractionTextStartPos.localPosition;
    }

    private void OnDisable()
    {
        contentText.DOKill();
        contentText.DOFade(0, 0);
    }
}
