/*
 * Loops a drag hint between two transforms. Each cycle jumps to startPos, shows the finger sprite
 * and then the click sprite, tweens to endPos over time, and shows the finger again. One cycle
 * lasts time + 1.0 s. Both positions are read again each cycle, so the hint follows targets that
 * move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class O_FingerDrag : MonoBehaviour {

	public Sprite fingerSprite;
	public Sprite clickSprite;

	public Image spriteRenderer;

	public void StartMove(Transform startPos, Transform endPos, float time)
	{
		StartCoroutine(StartMoveCor(startPos, endPos, time));
	}

	public IEnumerator StartMoveCor(Transform startPos, Transform endPos, float time)
	{
		while(true)
		{
			transform.position = startPos.position;
			spriteRenderer.sprite = fingerSprite;
			yield return new WaitForSeconds(0.1f);
			spriteRenderer.sprite = clickSprite;

			yield return new WaitForSeconds(0.4f);
			transform.DOMove(endPos.position, time);
			yield return new WaitForSeconds(time + 0.1f);
			spriteRenderer.sprite = fingerSprite;
			yield return new WaitForSeconds(0.4f);
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
