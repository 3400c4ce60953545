/*
 * Plays the pop-up animation for a dropped heart or gem and reports the amount gained. DropCoin
 * starts a coroutine that stops any running tweens and sizes the object by isHeart and the skill
 * flag. It shows the floored amount and jumps to the target. After one second it posts a coin
 * event for hearts and a gem event otherwise, then fades and deactivates the object 2.5 seconds
 * after starting.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.StructList;

public class O_CoinObject : MonoBehaviour {
	public bool isHeart;
	public TextMesh coinText;

	private Renderer textRenderer;
	private SpriteRenderer sprite;

	void Awake () {
		sprite = GetComponent<SpriteRenderer> ();

		textRenderer = coinText.GetComponent<Renderer>();
		textRenderer.sortingLayerName = "HeartText";
	}

	public void DropCoin (Vector3 param, float tmpcoin) {
		StartCoroutine (DropCoinCor(param, tmpcoin));
	}

	public IEnumerator DropCoinCor (Vector3 param, float tmpcoin) {
		if (O_GameFlow.Instance.O_MainCamera.orthographicSize > 23f) {
			coinText.gameObject.SetActive (false);
		} else {
			coinText.gameObject.SetActive (true);
		}

		transform.DOKill ();
		float tmpGainCoin = 0f;
		if (O_SkillManager.isNowApplySkill0) {
			if (isHeart) {
				transform.DOScale (1.5f, 0f);
			} else {
				transform.DOScale (3f, 0f);
			}
			tmpGainCoin = tmpcoin * VarList.skill0RiseCoinAmount;
		} else {
			if (isHeart) {
				transform.DOScale (1f, 0f);
			} else {
				transform.DOScale (1.5f, 0f);
			}
			tmpGainCoin = tmpcoin;
		}

		// Truncates to two decimals: 12.345 becomes Floor(1234.5) = 1234, and times 0.01 gives
		// 12.34.
		tmpGainCoin = Mathf.Floor (tmpGainCoin*100f)*0.01f;
		coinText.text = "+" + Mathf.Floor (tmpGainCoin*100f)*0.01f;

		sprite.DOKill ();
		sprite.DOFade (1f, 0f);

		coinText.DOKill ();
		coinText.transform.DOScale (0f, 0f);
		coinText.transform.DOScale (1f, 0.3f).SetEase (Ease.OutBack);

		transform.DOJump (param, 0.5f, 1, 0.5f);

		yield return new WaitForSeconds (1f);

		transform.DOMoveY (transform.position.y + 2f, 2f);

		if (isHeart) {
			M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_COIN_UI, this, tmpGainCoin);
		} else {
			// Non-heart amounts are cast to int, which drops the fraction, so 12.34 is posted as
			// 12.
			M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, this, (int)tmpGainCoin);
		}

		yield return new WaitForSeconds (0.3f);

		sprite.DOFade (0f, 1.2f);
		coinText.transform.DOScale (0f, 0.3f).SetEase(Ease.InBack);

		yield return new WaitForSeconds (1.2f);
		
		this.gameObject.SetActive (false);
	}
}
