/*
 * Shows the home tree image set that matches the user's tree level and fades its sprites in
 * response to edit mode and object active mode events. Start hides the first set, registers
 * listeners and picks the current set. It then waits one frame before applying the saved active
 * mode, so nowHometreeSpriteRenderer is filled before any fade.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class O_MainTree : MonoBehaviour {
	SpriteRenderer spriteRenderer;
	SpriteRenderer[] nowHometreeSpriteRenderer;
	public Transform homeTreeImageSet;

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	IEnumerator Start() {
		homeTreeImageSet.GetChild (0).gameObject.SetActive (false);
		InitEventListener ();
		SetNowHometreeImageSet ();

		yield return null;
		OnObjectActiveMode (M_DataManager.Instance.dbUser.isNowObjectActiveModeOn);
	}

	public void SetNowHometreeImageSet() {
		// Each image set covers three levels, e.g. level 2 gives num 1 (child 0) and level 5 gives
		// num 2 (child 1), and the previous set is hidden.
		int num = M_DataManager.Instance.dbUser.nowHomeTreeLevel / 3 + 1;
		if (num > 1) {
			homeTreeImageSet.GetChild (num - 2).gameObject.SetActive (false);
		}
		homeTreeImageSet.GetChild (num - 1).gameObject.SetActive (true);
		nowHometreeSpriteRenderer = homeTreeImageSet.GetChild (num - 1).GetComponentsInChildren<SpriteRenderer> ();
		homeTreeImageSet.GetChild (num - 1).GetComponent<O_ControlPosZ> ().ControlNowSelect (false);
	}

	void InitEventListener() {
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.OBJECT_ACTIVE_MODE, OnEvent);
	}

	public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType) {
		case NorvelixLibrary.EnumList.EVENT_TYPE.EDIT_MODE_CHANGE:
			// param must be a boxed bool, otherwise the cast throws.
			OnEditModeChange ((bool)param);
			break;
		case NorvelixLibrary.EnumList.EVENT_TYPE.OBJECT_ACTIVE_MODE:
			OnObjectActiveMode ((bool)param);
			break;
		}
	}

	public void OnObjectActiveMode(bool param) {
		if (param) {
			// The last renderer is faded on its own and gets a separate alpha value when the mode
			// is off, so the loops stop one short of it; at least one renderer is required.
			for (int i = 0; i < nowHometreeSpriteRenderer.Length - 1; i++) {
				nowHometreeSpriteRenderer [i].DOFade (1f, .2f);
			}

			nowHometreeSpriteRenderer [nowHometreeSpriteRenderer.Length - 1].DOFade (1f, .2f);
		} else {
			for (int i = 0; i < nowHometreeSpriteRenderer.Length - 1; i++) {
				nowHometreeSpriteRenderer [i].DOFade (VarList.activeModeOffObjectAlpah, .2f);
			}

			nowHometreeSpriteRenderer [nowHometreeSpriteRenderer.Length - 1].DOFade (VarList.activeModeOffObjectShadowAlpah, .2f);
		}
	}

	void OnEditModeChange(bool param) {
		if (param) {
			// Edit mode fades every renderer except the last, and leaving edit mode restores the
			// fades for the saved active mode.
			for (int i = 0; i < nowHometreeSpriteRenderer.Length - 1; i++) {
				nowHometreeSpriteRenderer [i].DOFade (VarList.editObjectAlpah, .2f);
			}
		} else {
			OnObjectActiveMode (M_DataManager.Instance.dbUser.isNowObjectActiveModeOn);
		}
	}
}
