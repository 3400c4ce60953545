using UnityEngine;
using Facebook.Unity;

public class O_Facebook : MonoBehaviour {
	void Awake()
	{
        // Init runs once per app. Later Awakes only log activation.
        if (!FB.IsInitialized) {
            FB.Init(InitCallback, OnHideUnity);
        } else {
            FB.ActivateApp();
        }
	}

    private void InitCallback ()
    {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Freezes game time while the SDK's overlay hides the game.
    /// </summary>
    private void OnHideUnity (bool isGameShown)
    {
        if (!isGameShown) 
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        } 
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
}
