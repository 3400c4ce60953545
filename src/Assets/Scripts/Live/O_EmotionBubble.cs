/*
 * Shows one emotion icon for a set time and then deactivates itself. Init activates the icon at
 * the given index, stores the owning live, and restarts ActiveCor. ActiveCor pulses the scale and
 * hides the object after emotionTime. OnDisable clears the owner's emotionBubble reference and
 * hides the icon again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class O_EmotionBubble : MonoBehaviour {


	public SpriteRenderer bubbleRenderer;
	public SpriteRenderer emotionRenderer;

	float emotionTime;

	Transform trans;
	P_Live live;

	public GameObject[] emotionList;

	int nowEmotionType;
	private void Awake()
	{
		trans = transform;
	}

	public void Init(int tmpEmotionIndex, float tmpTime, P_Live tmpLive)
	{
		nowEmotionType = tmpEmotionIndex;

		emotionList[nowEmotionType].SetActive(true);

		live = tmpLive;
		emotionTime = tmpTime;
		StopAllCoroutines();
		StartCoroutine(ActiveCor());
	}

	private void OnDisable()
	{
		if(live != null)
		{
			live.emotionBubble = null;
		}
		trans.DOKill(false);
		bubbleRenderer.color = Color.white;
		StopAllCoroutines();

		emotionList[nowEmotionType].SetActive(false);
	}

	public IEnumerator ActiveCor()
	{
		float tmpTimer = 0.0f;

		trans.localScale = Vector3.one;
		trans.DOKill(false);
		// Each punch lasts half of emotionTime, and two yoyo loops span the whole time; with
		// emotionTime 2, that is 1 s out and 1 s back.
		trans.DOPunchScale(Vector3.one * 0.2f, emotionTime * 0.5f, 1, 1.0f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
		while(tmpTimer < emotionTime)
		{
			tmpTimer += Time.deltaTime;
			yield return null;
		}
		gameObject.SetActive(false);
	}


}
