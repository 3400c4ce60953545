/*
 * Animates one raindrop. Init shows the streak sprite, then Raining picks a random sprite and
 * opacity and tweens linearly from create to finish, invoking onMeetGroundEvent on arrival.
 * DropSpriteActiveControl swaps the streak for the drop object, and ReturnPool deactivates the
 * raindrop.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
public class O_Rain : MonoBehaviour
{
    public O_ControlPosZ posZ;
    public Sprite[] spriteVariation;
    [Range(0f,1f)]
    public float opacityVariationMin;
    [Range(0,1f)]
    public float opacityVariationMax;

    public UnityEvent onMeetGroundEvent;

    public SpriteRenderer rainSprite;
    public GameObject rainSpriteObject;
    public GameObject rainDropObject;

    private Transform trans;

    private void Awake()
    {
        trans = transform;
    }

    public void Init(Vector3 create, Vector3 finish)
    {
        rainSpriteObject.SetActive(true);
        rainDropObject.SetActive(false);
        Raining(create, finish);
    }

    public void Raining(Vector3 create, Vector3 finish)
    {
        SetRandomSprite();
        SetRandomOpacity();
        trans.position = create;
        float distance = (finish - create).magnitude;
        // Duration scales with distance, so speed stays constant: 10 units takes 0.6 s, about 16.7
        // units per second.
        trans.DOMove(finish, distance * 0.06f).SetEase(Ease.Linear).onComplete += onMeetGround;
    }

    void SetRandomSprite()
    {
        // The integer Random.Range excludes its maximum, so every index it returns is within the
        // array.
        rainSprite.sprite = spriteVariation[Random.Range(0, spriteVariation.Length)];
    }

    void SetRandomOpacity()
    {
        Color c = rainSprite.color;
        c.a = Random.Range(opacityVariationMin, opacityVariationMax);
        rainSprite.color = c;
    }

    public void onMeetGround()
    {
        if (onMeetGroundEvent != null)
        {
            onMeetGroundEvent.Invoke();
        }
    }

    public void ReturnPool()
    {
        gameObject.SetActive(false);
    }

    public void DropSpriteActiveControl()
    {
        rainSpriteObject.SetActive(false);
        // Swaps the falling streak for the drop object and passes false to posZ.ControlNowSelect.
        rainDropObject.SetActive(true);
        posZ.ControlNowSelect(false);
    }
}
