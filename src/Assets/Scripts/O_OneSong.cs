/*
 * Animates one song image: it sets the sprite and bobs the child up and down in an endless loop
 * while the whole object slides horizontally over 7 seconds. The bobbing is stopped when the slide
 * ends, and enabling or disabling resets the image's alpha and kills its tweens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class O_OneSong : MonoBehaviour {
	Transform child;
	Image songImage;

	void Awake () {
		child = transform.GetChild (0);
		songImage = child.GetComponent<Image> ();
	}

	public void StartSong(Transform verticalStartPos, Transform verticalEndPos, Transform horizonStartPos, Transform horizonEndPos, Sprite sprite) {
		songImage.sprite = sprite;
		songImage.SetNativeSize ();

		// The zero-length tween snaps the child to the start height before the 2.2 second yoyo
		// toward the end height.
		child.DOLocalMoveY (verticalStartPos.localPosition.y, 0f).SetLoops(-1, LoopType.Yoyo);
		child.DOLocalMoveY (verticalEndPos.localPosition.y, 2.2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
		transform.DOLocalMoveX (horizonStartPos.localPosition.x, 0f);
		transform.DOLocalMoveX (horizonEndPos.localPosition.x, 7f).SetEase(Ease.Linear).OnComplete (() => {child.DOKill();});
	}

	public void FadeOut(float time) {
		songImage.DOKill ();
		songImage.DOFade (0f, time);
	}

	void OnDisable() {
		child.DOKill ();
		transform.DOKill ();
		songImage.DOKill ();
		// A disabled image is left fully transparent, and OnEnable makes it opaque again.
		songImage.DOFade (0f, 0f);
	}

	void OnEnable() {
		songImage.DOKill ();
		songImage.DOFade (1f, 0f);
	}
}
