/*
 * Deactivates this object's parent GameObject when AnimationFinish is called, hiding the parent
 * and everything under it.
 */
using UnityEngine;

public class RainDropActiveControl : MonoBehaviour
{
    public void AnimationFinish()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
