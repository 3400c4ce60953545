/*
 * Moves a creature back to a suitable spot after the player releases it. TouchUp starts a
 * coroutine that waits one physics step and, if a polywog is off the ground or a fish is out of
 * the river, asks O_GameFlow for a nearby target. It then slides the parent transform there at 40
 * units per second and stores the new position in M_DataManager. A polywog is then pushed down
 * while it overlaps the ObjectRigid layer, and finally live.TouchUpFinish is called. TouchDown
 * cancels this, and Update steers movable creatures toward a nearby target whenever they sit on
 * the wrong terrain.
 */
using UnityEngine;
using System.Collections;

public class O_LiveRigid : MonoBehaviour {
	Rigidbody2D rigid;
	public P_Live live;
	Transform trans;
	Collider2D coll;
	public LiveType liveType;
	Coroutine touchUpCor = null;
	Transform destination;
	int groundLayerMask;
	int riverLayerMask;
	int objectRigidLayerMask;

	void Awake() {
		groundLayerMask = LayerMask.GetMask ("Ground");
		riverLayerMask = LayerMask.GetMask ("River");
		objectRigidLayerMask = LayerMask.GetMask ("ObjectRigid");
		coll = GetComponent<Collider2D> ();
		// Movement is applied to the parent transform, not to this object's own transform.
		trans = transform.parent;
		// The body comes from live, so live must be assigned before Awake runs.
		rigid = live.rigid;
	}

	public void TouchUp() {
		// For the fish at liveIndex 0, this component's own object must be active; every other
		// case checks the live object instead.
		if (
			(liveType == LiveType.FISH && live.liveIndex == 0 && gameObject.activeSelf)
			||
			(!(liveType == LiveType.FISH && live.liveIndex == 0) && live.gameObject.activeSelf)
		) {
			// Stopping any earlier run keeps only one release sequence going at a time.
			if(touchUpCor != null) {
				StopCoroutine (touchUpCor);
			}
			touchUpCor = StartCoroutine (TouchUpCor ());
		}
	}

	public void TouchDown() {
		destination = null;
		if (touchUpCor != null) {
			StopCoroutine (touchUpCor);
			touchUpCor = null;
		}
	}

	public IEnumerator TouchUpCor() {
		// Waiting for a fixed step lets the contact checks below see the physics state after
		// release.
		yield return new WaitForFixedUpdate ();

		if (liveType == LiveType.POLYWOG) {
			if (!coll.IsTouchingLayers(groundLayerMask) && destination == null) {
				destination = O_GameFlow.Instance.GetNearTransform (liveType, trans.position);
			}
		} else if (liveType == LiveType.FISH) {
			if (!coll.IsTouchingLayers(riverLayerMask) && destination == null) {
				destination = O_GameFlow.Instance.GetNearTransform (liveType, trans.position);
			}
		}

		while (destination != null) {
			trans.position = Vector3.MoveTowards (trans.position, destination.position, Time.deltaTime * 40f);
			// Exact equality is reached because MoveTowards returns the target itself once it is
			// within one step.
			if (destination.position == trans.position) {
				live.ControlNowSelect (false);
				destination = null;
				M_DataManager.Instance.OnUpdateNowActiveLivePos (live.liveType, live.index, live.trans.position);
			}
			yield return null;
		}

		bool isContactObject = false;
		if (liveType == LiveType.POLYWOG) {
			// The polywog sinks 10 units per second while overlapping; isContactObject becomes
			// true once the loop has run at least once.
			while (rigid.IsTouchingLayers (objectRigidLayerMask)) {
				yield return null;
				isContactObject = true;
				trans.position -= new Vector3 (0, Time.deltaTime * 10f, 0f);
			}
		}

		live.TouchUpFinish (isContactObject);
		touchUpCor = null;
	}

	void Update() {
		if (liveType == LiveType.POLYWOG) {
			if (live.isMovePossible) {
				if (coll.IsTouchingLayers (riverLayerMask) || !coll.IsTouchingLayers (groundLayerMask)) {
					// Steering is skipped while a release destination is pending, so the
					// coroutine's move is not overridden.
					if (destination == null) {
						live.SetDirUsingDestination(O_GameFlow.Instance.GetNearTransform (liveType, trans.position).position);
					}
				}
			}
		} else if (liveType == LiveType.FISH) {
			if (live.isMovePossible) {
				if (coll.IsTouchingLayers (groundLayerMask) || !coll.IsTouchingLayers (riverLayerMask)) {
					if (destination == null) {
						live.SetDirUsingDestination(O_GameFlow.Instance.GetNearTransform (liveType, trans.position).position);
					}
				}
			}
		}
	}
}
