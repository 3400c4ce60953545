/*
 * Deactivates the GameObject this component is on whenever AnimationFinish is called.
 */
using UnityEngine;

public class EffectActiveControl : MonoBehaviour {
    public void AnimationFinish() {
        gameObject.SetActive(false);
    }
}
