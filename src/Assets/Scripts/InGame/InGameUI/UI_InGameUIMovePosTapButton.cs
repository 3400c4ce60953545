/*
 * Animates a tab button between its selected and unselected looks with DOTween: the icon fades to
 * alpha 1 or 0.7, the background takes one of two colors, and the button slides to a Y position.
 * Both Y values are read once in Start from the parent's marker transforms.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGameUIMovePosTapButton : P_TapButton
{
	public Image backImage;
	public Image iconImage;

	public Color activeColor;
	public Color inactiveColor;

	private Transform trans; 

	private float activePosY;
	private float inactivePosY;

	private void Start()
	{
		trans = transform;
		activePosY = tapParent.GetComponent<UI_InGameUIMovePosTapParent> ().activePosY.localPosition.y;
		inactivePosY = tapParent.GetComponent<UI_InGameUIMovePosTapParent> ().inactivePosY.localPosition.y;
	}

	public override void SelectControl (bool tmpIsSelect)
	{
		if (tmpIsSelect) {
			// Each tween is killed before a new one starts, so quick repeated clicks do not stack
			// animations.
			iconImage.DOKill();
			iconImage.DOFade(1, 0.05f);
			
			backImage.DOKill();
			backImage.DOColor(activeColor, 0.05f);
			
			trans.DOKill();
			// OutBack overshoots the target slightly before settling.
			trans.DOLocalMoveY(activePosY, 0.2f).SetEase(Ease.OutBack);
		}
		else
		{
			iconImage.DOKill();
			iconImage.DOFade(0.7f, 0.05f);
			
			backImage.DOKill();
			backImage.DOColor(inactiveColor, 0.05f);
			
			trans.DOKill();
			trans.DOLocalMoveY(inactivePosY, 0.2f).SetEase(Ease.OutBack);
		}
	}
}
