/*
 * Drives the main camera from game events and double taps. It uses DOTween for moving, zooming and
 * shaking the camera, and the Lean Touch zoom and move components for user control. OnEvent sends
 * the event types registered in Start to handlers that shake the camera, centre it, or follow a
 * discovered fish egg until a finish event arrives. The coroutines copy the animated orthographic
 * size into LeanCameraZoom, so user zoom continues from where each tween stopped.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using Lean.Touch;

public class O_MainCamera : MonoBehaviour {
	/// <summary>
	/// True while zoomed out. DoubleTap flips it on every tap to choose the next zoom direction.
	/// </summary>
	bool isNowWholeView = true;
	LeanCameraZoom leanCameraZoom;
	LeanCameraMove leanCameraMove;
	Camera mainCamera;
	Vector3 firstPos;
	public LeanScreenDepth ScreenDepth;
	Transform trans;
	public Image touchPanel;
	Coroutine firstDiscoveryFishEggCor = null;
	Coroutine doubleTapCor = null;
	public bool isPossobleCameraMove = true;

	public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType) {
		case NorvelixLibrary.EnumList.EVENT_TYPE.CAMERA_SHAKE:
			OnCameraShake ();
			break;
		case NorvelixLibrary.EnumList.EVENT_TYPE.SET_CAMERA_MOVE_CENTER:
			OnSetCameraMoveCenter ();
			break;
		case NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG:
			OnFirstDiscoveryFishEgg ((Transform)param);
			break;
		case NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG_FINISH:
			OnFirstDiscoveryFishEggFinish ();
			break;
		}
	}

	/// <summary>
	/// Acts only while the follow coroutine is running, so a repeated finish event does nothing.
	/// </summary>
	void OnFirstDiscoveryFishEggFinish() {
		if (firstDiscoveryFishEggCor != null) {
			StopCoroutine (firstDiscoveryFishEggCor);
			firstDiscoveryFishEggCor = null;
			touchPanel.raycastTarget = true;
			StartCoroutine (FinishFishEggShowCameraCor ());
		}
	}

	public IEnumerator FinishFishEggShowCameraCor() {
		// Calls SetCameraPosCalculate every frame while it returns true. It then gives the zoom
		// component the size reached by the discovery zoom.
		while (leanCameraMove.SetCameraPosCalculate ()) {
			yield return null;
		}
		leanCameraZoom.SetZoomVar (mainCamera.orthographicSize);
	}

	void OnFirstDiscoveryFishEgg(Transform param) {
		mainCamera.DOOrthoSize (25f, 1f);
		firstDiscoveryFishEggCor = StartCoroutine (FirstDiscoveryFishEggCor (param));
	}

	public IEnumerator FirstDiscoveryFishEggCor(Transform param) {
		while (true) {
			// Moves x and y toward the target at a rate of deltaTime times 2 and keeps the
			// camera's own z. The loop never exits; it ends only when the finish handler stops it.
			trans.position = Vector3.Lerp (trans.position, new Vector3(param.position.x, param.position.y, trans.position.z), Time.deltaTime * 2f);
			yield return null;
		}
	}

	void OnSetCameraMoveCenter() {
		transform.DOKill ();
		transform.DOMove (new Vector3(0f, 0f, -5f), .1f);
	}

	void OnCameraShake() {
		// Running tweens are completed first and firstPos is restored afterwards, so repeated
		// shakes do not leave the camera offset.
		transform.DOKill (true);
		firstPos = transform.position;
		transform.DOShakePosition (.14f, new Vector3 (.08f, .08f, 0f), 3).OnComplete (() => {
			transform.position = firstPos;
		});
	}

	void InitEventListener() {
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.SET_CAMERA_MOVE_CENTER, OnEvent);
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.CAMERA_SHAKE, OnEvent);
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG, OnEvent);
		M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG_FINISH, OnEvent);
	}

	void Awake() {
		trans = transform;
		mainCamera = GetComponent<Camera> ();
		leanCameraZoom = GetComponent<LeanCameraZoom> ();
		leanCameraMove = GetComponent<LeanCameraMove> ();
	}

	void Start() {
		InitEventListener ();
		firstPos = transform.position;
	}

	public void DoubleTapStop()
	{
		transform.DOKill ();
	}

	public IEnumerator DoubleTapCor(bool tmpIsExpand, float tmpTime, LeanFinger tmpLeanPos, float tmpCameraOrthoSize) {
		Vector3 worldPoint = ScreenDepth.Convert (tmpLeanPos.ScreenPosition, mainCamera, gameObject);
		transform.DOKill ();
		transform.DOMove (worldPoint, tmpTime).SetEase(Ease.OutQuart);
		mainCamera.DOKill ();
		mainCamera.DOOrthoSize (tmpCameraOrthoSize, tmpTime).SetEase(Ease.OutQuart);
		float timer = 0f;
		yield return null;
		while (timer < tmpTime) {
			timer += Time.deltaTime;
			// When zooming out, the move tween is killed as soon as SetCameraPosCalculate returns
			// true.
			if (!tmpIsExpand && leanCameraMove.SetCameraPosCalculate ()) {
				transform.DOKill ();
			} 
			// Copies the tweened size into the zoom component every frame so both hold the same
			// value.
			leanCameraZoom.SetZoomVar (mainCamera.orthographicSize);
			yield return null;
		}

		while (leanCameraMove.SetCameraPosCalculate ()) {
			yield return null;
		}
	}

	public void DoubleTap(LeanFinger param) {
		if (isNowWholeView) {
			isNowWholeView = !isNowWholeView;
			if (doubleTapCor != null) {
				StopCoroutine (doubleTapCor);
			}
			// Each tween lasts 0.3 seconds. One tap zooms in to ZoomMin at the tap point and the
			// next tap zooms out to ZoomMax. Any double-tap coroutine still running is stopped
			// first.
			doubleTapCor = StartCoroutine (DoubleTapCor (true, .3f, param, leanCameraZoom.ZoomMin));
		} else {
			isNowWholeView = !isNowWholeView;
			if (doubleTapCor != null) {
				StopCoroutine (doubleTapCor);
			}
			doubleTapCor = StartCoroutine (DoubleTapCor (false, .3f, param, leanCameraZoom.ZoomMax));
		}
	}
}
