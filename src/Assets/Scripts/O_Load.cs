/*
 * Loads targetScene on start, either directly or asynchronously, and the async path can first wait
 * for localization to be ready and then hold scene activation for loadSec seconds.
 */
using UnityEngine;
using System.Collections;

public class O_Load : MonoBehaviour {
	public bool goOnStart = true;
	public string targetScene;
	public bool isAsync;
	public float loadSec;
	public bool isHaveLocalize;
	AsyncOperation async;

	void Start () {
		if (goOnStart) {
			if (isAsync) {
				StartCoroutine (loadSceneAsync ());
			} else {
				Application.LoadLevel (targetScene);
			}
		}
	}

	IEnumerator loadSceneAsync() {
		while (isHaveLocalize && !LocalizationManager.instance.GetIsReady ()) {
			yield return null;
		}
		async = Application.LoadLevelAsync (targetScene);
		// Activation is held so the scene cannot switch before the delay ends, even if loading
		// finishes early.
		async.allowSceneActivation = false;
		if (!loadSec.Equals (0f)) {
			yield return new WaitForSeconds (loadSec);
			async.allowSceneActivation = true;
		} else {
			async.allowSceneActivation = true;
		}
	}
}
