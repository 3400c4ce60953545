/*
 * While enabled, loops a tap animation on a UI image. It snaps to full scale with the click
 * sprite, shrinks to 0.9 over 0.7 s, then shows the finger sprite and grows back over 0.7 s.
 * OnDisable stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class O_Finger : MonoBehaviour {

	Image image;	

	public Sprite finger;
	public Sprite click;

	private void Awake()
	{
		image = GetComponent<Image>();
	}

	void OnEnable()
	{
		StartCoroutine(Cor());
	}

	public IEnumerator Cor()
	{
		while(true)
		{
			// A zero-duration tween resets the scale instantly at the start of each cycle.
			transform.DOScale(1.0f, 0.0f);
			image.sprite = click;

			transform.DOScale(0.9f, 0.7f);
			yield return new WaitForSeconds(0.7f);

			image.sprite = finger;
			transform.DOScale(1.0f, 0.7f);
			yield return new WaitForSeconds(0.7f);
		}

	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
