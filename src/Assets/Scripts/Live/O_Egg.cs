/*
 * Represents an egg that the player drags and drops; dropping it near an empty nest selects that
 * nest and posts an event to open the nest UI. While enabled it listens for the nest UI closing
 * and for edit-mode changes, and it registers with the merge manager, unregistering on disable.
 * Edit mode fades its sprite and shadow out, and normal mode fades them back in. Its Update and
 * direction hooks are empty, so it never moves or turns on its own.
 */
using UnityEngine;

using DG.Tweening;
using NorvelixLibrary.EventManager;
using NorvelixLibrary.EnumList;

public class O_Egg : P_Live {

	public O_Nest nest;

	public override void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch(eventType)
		{
			case EVENT_TYPE.CLICK_CLOSE_NEST_UI :
				OnClickCloseNestUi();
				break;
			case EVENT_TYPE.EDIT_MODE_CHANGE :
				OnEditModeChange((bool)param);
				break;
		}
	}

	private void OnClickCloseNestUi()
	{
		// Forgets the nest picked in TouchUp, then lets the rigid helper finish the release.
		nest = null;
		liveRigidScript.TouchUp();
	}

	protected override void OnEditModeChange(bool param)
	{
		// A true param fades the sprite and shadow to transparent over half a second, and false
		// fades them back. DOKill runs first so an older fade cannot keep changing alpha.
		if(param)
		{
			shadowSprite.DOKill();
			shadowSprite.DOFade(0.0f, 0.5f);
			spriteRenderer.DOKill();
			spriteRenderer.DOFade(0.0f, 0.5f);
		}
		else
		{
			// Leaving edit mode completes any pending release before the egg becomes visible
			// again.
			liveRigidScript.TouchUp();
			shadowSprite.DOKill();
			shadowSprite.DOFade(1.0f, 0.5f);
			spriteRenderer.DOKill();
			spriteRenderer.DOFade(1.0f, 0.5f);
		}
	}

	public override void InitInfo(J_LiveInfo tmpAnimalInfo, int tmpIndex)
	{
		// Stays false until TouchUpFinish sets it after the first completed drop.
		isMovePossible = false;

		liveType = (LiveType)tmpAnimalInfo.liveType;
		liveIndex = tmpAnimalInfo.liveIndex;

		index = tmpIndex;

		// The rigid helper is given LiveType.ANIMAL, not the liveType read above.
		liveRigidScript.liveType = LiveType.ANIMAL;

        
		SetFadeInEditWhenInit();
		thingKind = new ThingKind(0, (int)liveType, liveIndex); // 종류 생성
		// Set last and cleared in OnDisable.
		isInitComplete = true;
	}

	public override void SetFadeInEditWhenInit()
	{
		// Zero-duration fades snap alpha at once so a new egg matches the current state. Any state
		// other than EDIT or NORMAL leaves alpha unchanged.
		if(O_GameFlow.Instance.nowGameState == GameState.EDIT)
		{
			shadowSprite.DOKill();
			shadowSprite.DOFade(0.0f, 0.0f);
			spriteRenderer.DOKill();
			spriteRenderer.DOFade(0.0f, 0.0f);
		}
		else if(O_GameFlow.Instance.nowGameState == GameState.NORMAL)
		{
			shadowSprite.DOKill();
			shadowSprite.DOFade(1.0f, 0.0f);
			spriteRenderer.DOKill();
			spriteRenderer.DOFade(1.0f, 0.0f);
		}
	}

	public override void OnEnable()
	{
		liveRigidScript.TouchUp();

		M_EventManager.Instance.AddListener(EVENT_TYPE.CLICK_CLOSE_NEST_UI, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		// Passes itself as both sender and param. OnDisable posts the matching
		// REMOVE_MERGE_MANAGER.
		M_EventManager.Instance.PostNotification(EVENT_TYPE.ADD_MERGE_MANAGER, this, this);
		SetNowContactObject();
	}

	public override void OnDisable()
	{
		// Alpha is zeroed so a re-enabled egg stays hidden until a fade restores it.
		spriteRenderer.DOKill();
		spriteRenderer.DOFade(0.0f, 0.0f);

		M_EventManager.Instance.RemoveListener(EVENT_TYPE.CLICK_CLOSE_NEST_UI, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_MERGE_MANAGER, this, this);
		isInitComplete = false;
	}

	override protected void Awake() {
		trans = transform;
		isNowHappyTime = false;
	}

	override protected void Update() {
		
	}

	public override void TouchDown()
	{
		// Kinematic with a trigger collider, so physics does not push the egg while it is held.
		rigid.bodyType = RigidbodyType2D.Kinematic;
		rigidColl.isTrigger = true;
		isMovePossible = false; 
		ControlNowSelect(true);
		liveRigidScript.TouchDown();
	}

	public override void TouchUpFinish(bool tmpIsContactObject)
	{
		if(tmpIsContactObject)
		{
			M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);
		}
		ControlNowSelect(false);
		isMovePossible = true;
		// A liveOrObject of -1 means there is nothing to contact.
		if(nowContactThingKind.liveOrObject != -1)
		{
			ContactEvent(nowContactThingKind);
		}
	}

	public override void TouchUp()
	{
		M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);


		// A nearby nest is taken only when its activeEggIndex is -1. Otherwise nest keeps its
		// earlier value and no UI event is posted.
		O_Nest tmpNest = O_GameFlow.Instance.GetNearNest(touchColl);
		if(tmpNest != null && tmpNest.activeEggIndex == -1)
		{
			nest = tmpNest;
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CLICK_SHOW_NEST_UI, this, this);
		}

		liveRigidScript.TouchUp();

 	}

	public override void SetImageDirection()
	{}

	public override void SetDirUsingDestination(Vector3 tmpDestination)
	{}

	public override void OnTriggerEnter2D(Collider2D coll)	{}

}
