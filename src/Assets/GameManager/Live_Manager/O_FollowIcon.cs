/*
 * Sways the sprite between -25 and 25 degrees on z while enabled, hiding it instantly in edit
 * state.
 */
using UnityEngine;
using DG.Tweening;

public class O_FollowIcon : MonoBehaviour
{
    private void OnEnable()
    {
        if (O_GameFlow.Instance != null)
        {
            if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
            {
                GetComponent<SpriteRenderer>().DOFade(0f, 0f);
            }

            // Clears tweens left from an earlier enable so the sways do not stack.
            transform.DOKill();
            this.transform.DORotate(new Vector3(0f, 0f, -25f), 0f);
            this.transform.DORotate(new Vector3(0f, 0f, 25f), Random.Range(1f, 2f)).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void OnDisable()
    {        
        transform.DOKill();
        // Restores the full opacity that the edit-state fade removed.
        GetComponent<SpriteRenderer>().color = Color.white;
    }
}
