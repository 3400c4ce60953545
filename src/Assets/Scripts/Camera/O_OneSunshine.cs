/*
 * Drives a sun-ray effect that is switched on and off by an event. While active, it drifts left
 * every frame and pulses both images' alpha up to 0.8 and down to 0.3 over random durations. Once
 * it passes topPosX, it fades out, jumps back to bottomPosX and restarts the pulse. Switching it
 * off fades both images out over 3 seconds and then deactivates the object. OnDisable restores the
 * starting position and hides the images, so every activation begins from the same state.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary;

public class O_OneSunshine : MonoBehaviour
{
    private Transform trans;

    public Transform topPosX;
    public Transform bottomPosX;

    private Image image1, image2;

    private Vector3 firstLocalPos;
    private Coroutine alphaCor;
    private Coroutine stopCor;

    private bool isOverTop;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_0_SUNSHINE_ONE_ACTIVE_CONTROL, OnEvent);
    }
    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.USE_SKILL_0_SUNSHINE_ONE_ACTIVE_CONTROL: OnUseSkill0SunshineOneActiveControl((bool)param); break;
            default:
                break;
        }
    }

    private void OnUseSkill0SunshineOneActiveControl(bool param)
    {
        if (param)
        {
            // Cancels a pending fade-out, so a re-enable during the 3-second fade is not switched
            // off when that fade finishes.
            if (stopCor != null) StopCoroutine(stopCor);
            gameObject.SetActive(true);
            // Pulsing begins 0.1 s after activation; Invoke finds the method by name, so the
            // string must match StartSunshine.
            Invoke("StartSunshine", 0.1f);
        }
        else
        {
            StopSunshine();
        }
    }

    private void Start()
    {
        InitEventListener();
        // The listener is registered before deactivation, so it stays in place while the object is
        // inactive and can switch it back on.
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        // Cached in Awake, which runs before Start deactivates the object; OnDisable restores this
        // position.
        firstLocalPos = transform.localPosition;
        trans = transform;
        image1 = transform.GetChild(0).GetComponent<Image>();
        image2 = transform.GetChild(1).GetComponent<Image>();
    }

    private void StopSunshine()
    {
        // A coroutine cannot start on an inactive object, so the fade-out only runs while the
        // object is active.
        if (gameObject.activeSelf) stopCor = StartCoroutine(StopSunshineCor());
    }

    public IEnumerator StopSunshineCor()
    {
        if (alphaCor != null)
        {
            StopCoroutine(alphaCor);
            alphaCor = null;
        }
        // DOKill stops any running fades so they cannot override the 3-second fade to zero.
        image1.DOKill();
        image1.DOFade(0f, 3f);
        image2.DOKill();
        image2.DOFade(0f, 3f);
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        if (alphaCor != null)
        {
            StopCoroutine(alphaCor);
            alphaCor = null;
        }
        trans.localPosition = firstLocalPos;
        isOverTop = false;
        image1.DOFade(0f, 0f);
        image2.DOFade(0f, 0f);
    }

    private void StartSunshine()
    {
        if (alphaCor != null)
        {
            StopCoroutine(alphaCor);
        }
        alphaCor = StartCoroutine(SetAlpha());
    }

    private void Update()
    {
        // Moves left 10 local units per second, independent of frame rate.
        trans.localPosition += new Vector3(Time.deltaTime * -10f, 0f, 0f);
        // isOverTop stops this branch from firing again on each frame during the 0.5 s fade.
        if (topPosX.localPosition.x > trans.localPosition.x && !isOverTop)
        {
            isOverTop = true;
            if (alphaCor != null)
            {
                StopCoroutine(alphaCor);
                alphaCor = null;
            }
            image1.DOFade(0f, 0.5f).OnComplete(() =>
            {
                OverTop();
            });
            image2.DOFade(0f, 0.5f);
        }
    }

    private void OverTop()
    {
        image1.DOFade(0f, 0f);
        image2.DOFade(0f, 0f);
        // Only x changes, so the rays wrap from the top edge back to bottomPosX at the same height
        // and depth.
        trans.localPosition = new Vector3(bottomPosX.localPosition.x, trans.localPosition.y, trans.localPosition.z);
        isOverTop = false;
        if (alphaCor != null)
        {
            StopCoroutine(alphaCor);
        }
        alphaCor = StartCoroutine(SetAlpha());
    }

    public IEnumerator SetAlpha()
    {
        while (true)
        {
            // For example, 5 gives a 5 s fade up to 0.8, then a draw of 4 gives a 4 s fade down to
            // 0.3; this repeats until the coroutine is stopped.
            float randTime = Random.Range(3f, 9f);

            image1.DOFade(0.8f, randTime);
            image2.DOFade(0.8f, randTime);

            yield return new WaitForSeconds(randTime);

            randTime = Random.Range(3f, 6f);

            image1.DOFade(0.3f, randTime);
            image2.DOFade(0.3f, randTime);

            yield return new WaitForSeconds(randTime);
        }
    }
}
