/*
 * A fish swims in the river, switching between a move phase and a rest phase in Update. While
 * moving it turns at a steady rate and advances along its own up vector. During happy time it
 * keeps a follow icon and re-aims at its contact object when it drifts beyond happyRangeDist.
 * Touching it makes it kinematic and clears its icons. Releasing it makes a water effect, restores
 * the river tint and starts a fresh move phase. Enable and disable register listeners and the
 * merge manager and change the fish count by +1 and -1. Disable also withdraws its coin rate after
 * a completed init.
 */
using UnityEngine;

using DG.Tweening;
using NorvelixLibrary.EventManager;
using NorvelixLibrary.EnumList;

public class O_Fish : P_Live {

	float rotateAmount;

	bool isWaterPlay;

	protected override void Update()
	{
		if(isMovePossible)
		{
			// Posts CREATE_FOLLOW_ICON on each movable frame until followIcon is set, and hides
			// the icon once happy time ends.
			if(isNowHappyTime && followIcon == null)
			{
				M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_FOLLOW_ICON, this, emotionPivot);
			}
			else if(!isNowHappyTime && followIcon != null)
			{
				followIcon.gameObject.SetActive(false);
				followIcon = null;
			}

			// Moves until moveTimer reaches moveTime, then rests until breakTimer reaches
			// breakTime, then resets both and picks a new contact object. For example, moveTime 3
			// and breakTime 2 give 3 s of swimming and then a 2 s pause.
			if(moveTimer < moveTime)
			{
				if(isNowHappyTime)
				{	
					float tmpDist = Vector3.Distance(trans.position, nowContactObject.trans.position);
					// At or beyond happyRangeDist, dir points at the contact object with up to 30
					// degrees of random jitter either way.
					if(tmpDist >= happyRangeDist)
					{
						dir = (Quaternion.Euler(0.0f, 0.0f, Random.Range(-30.0f, 30.0f)) * (nowContactObjectTrans.position - trans.position)).normalized;
						SetImageDirection();
					}
				}

				moveTimer += Time.deltaTime;
				// rotateAmount is in degrees per second. Because movement follows trans.up, the
				// rotation bends the path into a curve.
				trans.Rotate(0.0f, 0.0f, Time.deltaTime * rotateAmount);
				trans.position += trans.up * Time.deltaTime * moveSpeed;
				ControlNowSelect(false);
			}
			else
			{
				if(breakTimer < breakTime)
				{
					breakTimer += Time.deltaTime;
				}
				else
				{
					moveTimer = 0.0f;
					breakTimer = 0.0f;
					SetNowContactObject();
				}
			}
			// Runs on every movable frame, in both phases.
			SetMoveRange();
		}		
	}

	public override void OnEnable()
	{
		liveRigidScript.TouchUp();

		M_EventManager.Instance.AddListener(EVENT_TYPE.USE_SKILL_1, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);
		
		M_EventManager.Instance.PostNotification(EVENT_TYPE.ADD_MERGE_MANAGER, this, this);
		// Balanced by the -1 posted in OnDisable.
		M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_FISH_COUNT, this, 1);
		SetNowContactObject();
	}

	public override void OnDisable()
	{
		isWaterPlay = false;
		spriteRenderer.DOKill();
		spriteRenderer.DOFade(0.0f, 0.0f);

		M_EventManager.Instance.RemoveListener(EVENT_TYPE.USE_SKILL_1, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

		if(isInitComplete)
		{
			StopAllCoroutines();
			// The coin rate is withdrawn only when init completed. createCoinTime is cast to int
			// before the division.
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, -(gainCoinAmount / (int)createCoinTime));
		}

		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_MERGE_MANAGER, this, this);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_FISH_COUNT, this, -1);
		isInitComplete = false;
		EndTriggerEnter();
		if(followIcon != null)
		{
			followIcon.gameObject.SetActive(false);
			followIcon = null;
		}
		if(emotionBubble != null)
		{
			emotionBubble.gameObject.SetActive(false);
			emotionBubble = null;
		}
	}

	protected override void OnEditModeChange(bool param)
	{
		// A true param fades the fish, follow icon and bubble to transparent over 0.5 s. False
		// fades the icon and bubble back in, but tints the fish to inRiverColor instead of only
		// restoring alpha.
		if(param)
		{
			if(followIcon != null)
			{
				SpriteRenderer tmpFollowRenderer = followIcon.GetComponent<SpriteRenderer>();
				tmpFollowRenderer.DOKill();
				tmpFollowRenderer.DOFade(0.0f, 0.5f);
			}

			if(emotionBubble != null)
			{
				O_EmotionBubble tmpEmotionBubble = emotionBubble.GetComponent<O_EmotionBubble>();
				tmpEmotionBubble.bubbleRenderer.DOKill();
				tmpEmotionBubble.emotionRenderer.DOKill();
				tmpEmotionBubble.bubbleRenderer.DOFade(0.0f, 0.5f);
				tmpEmotionBubble.emotionRenderer.DOFade(0.0f, 0.5f);
			}

			spriteRenderer.DOKill();
			spriteRenderer.DOFade(0.0f, 0.5f);



		}
		else
		{
			liveRigidScript.TouchUp();
			if(followIcon != null)
			{
				SpriteRenderer tmpFollowRenderer = followIcon.GetComponent<SpriteRenderer>();
				tmpFollowRenderer.DOKill();
				tmpFollowRenderer.DOFade(1.0f, 0.5f);
			}
			if(emotionBubble != null)
			{
				O_EmotionBubble tmpEmotionBubble = emotionBubble.GetComponent<O_EmotionBubble>();
				tmpEmotionBubble.bubbleRenderer.DOKill();
				tmpEmotionBubble.emotionRenderer.DOKill();
				tmpEmotionBubble.bubbleRenderer.DOFade(1.0f, 0.5f);
				tmpEmotionBubble.emotionRenderer.DOFade(1.0f, 0.5f);
			}
			spriteRenderer.DOKill();
			spriteRenderer.DOColor(VarList.inRiverColor, 0.5f);
		}
	}

	public override void SetFadeInEditWhenInit()
	{
		if(O_GameFlow.Instance.nowGameState == GameState.EDIT)
		{
			spriteRenderer.DOKill();
			spriteRenderer.DOFade(0.0f, 0.0f);
			if(followIcon != null)
			{
				SpriteRenderer tmpFollowRenderer = followIcon.GetComponent<SpriteRenderer>();
				tmpFollowRenderer.DOKill();
				tmpFollowRenderer.DOFade(0.0f, 0.0f);
			}

			if(emotionBubble != null)
			{
				O_EmotionBubble tmpEmotionBubble = emotionBubble.GetComponent<O_EmotionBubble>();
				tmpEmotionBubble.bubbleRenderer.DOKill();
				tmpEmotionBubble.emotionRenderer.DOKill();
				tmpEmotionBubble.bubbleRenderer.DOFade(0.0f, 0.0f);
				tmpEmotionBubble.emotionRenderer.DOFade(0.0f, 0.0f);
			}


		}
		else if(O_GameFlow.Instance.nowGameState == GameState.NORMAL)
		{
			spriteRenderer.DOKill();
			// In NORMAL state the river tint is applied at once, not just the alpha.
			spriteRenderer.DOColor(VarList.inRiverColor, 0.0f);
			if(followIcon != null)
			{
				SpriteRenderer tmpFollowRenderer = followIcon.GetComponent<SpriteRenderer>();
				tmpFollowRenderer.DOKill();
				tmpFollowRenderer.DOFade(1.0f, 0.0f);
			}

			if(emotionBubble != null)
			{
				O_EmotionBubble tmpEmotionBubble = emotionBubble.GetComponent<O_EmotionBubble>();
				tmpEmotionBubble.bubbleRenderer.DOKill();
				tmpEmotionBubble.emotionRenderer.DOKill();
				tmpEmotionBubble.bubbleRenderer.DOFade(1.0f, 0.0f);
				tmpEmotionBubble.emotionRenderer.DOFade(1.0f, 0.0f);
			}
		}
	}

	protected override void SetDir()
	{
		// The turn rate scales with moveSpeed; moveSpeed 2 gives a rate between -20 and 20 degrees
		// per second.
		rotateAmount = moveSpeed * Random.Range(-10.0f, 10.0f);
		dir = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f).normalized;
	}

	public override void SetDirUsingDestination(Vector3 tmpDestination)
	{
		dir = (tmpDestination - trans.position).normalized;
		// Vector2.Angle has no sign, so dir.x chooses one. For example, dir (1,0) gives an angle
		// of 90 and a rotation of -90, which turns up toward the right.
		if(dir.x > 0.0f)
		{
			rigid.rotation = -Vector2.Angle(Vector2.up, dir);
		}
		else
		{
			rigid.rotation = Vector2.Angle(Vector2.up, dir);
		}
	}

	public override void SetImageDirection()
	{}

	public override void TouchUpFinish(bool tmpIsContactObject)
	{
		// The first release after each enable makes no splash sound, because OnDisable resets
		// isWaterPlay.
		if(isWaterPlay)
		{
			M_SoundManager.Instance.water.Play();
		}
		else
		{
			isWaterPlay = true;
		}

		M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_WATER_EFFECT, this, trans.position);
		// After a contact drop, the position is saved and the heading is set downward within the
		// integer range -45 to 44 degrees. Otherwise a new contact object is chosen.
		if(tmpIsContactObject)
		{
			M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);
			dir = (Quaternion.Euler(0.0f, 0.0f, Random.Range(-45, 45)) * Vector2.down).normalized;
		}
		else
		{
			SetNowContactObject();
		}
		spriteRenderer.color = VarList.inRiverColor;
		ControlNowSelect(false);
		isMovePossible = true;
		// Resetting both timers starts a fresh move phase straight away.
		breakTimer = 0.0f;
		moveTimer = 0.0f;
		if(nowContactThingKind.liveOrObject != -1)
		{
			ContactEvent(nowContactThingKind);
		}
	}

	public override void TouchDown()
	{
		M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_WATER_EFFECT, this, trans.position);
		if(followIcon != null)
		{
			followIcon.gameObject.SetActive(false);
			followIcon = null;
		}
		if(emotionBubble != null)
		{
			emotionBubble.gameObject.SetActive(false);
			emotionBubble = null;
		}
		// Shown white while held; TouchUpFinish restores inRiverColor.
		spriteRenderer.color = Color.white;
		isNowHappyTime = false;

		rigidColl.isTrigger = true;
		rigid.bodyType = RigidbodyType2D.Kinematic;
		isMovePossible = false; 
		ControlNowSelect(true);
		liveRigidScript.TouchDown();
	}
}
