/*
 * Shows "count/max" for animals or fish on a UI text. In Awake it subscribes to its own kind's
 * count event and to the create-refused event. Count events carry a delta that is added to
 * liveCount. The max is recomputed from VarList plus any special-effect bonus on every update. A
 * refusal for this row's kind posts a localized message and flashes the text red.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUILiveCount : MonoBehaviour
{
    public LiveType liveType = LiveType.ANIMAL;
    public Text liveCountText;

    public int liveCount;
    public int liveMaxCount;

    int specialEffectMaxCount;
    Color firstTextColor;
    Coroutine impossibleCreateCor;

    private void InitEventListener()
    {
        if (liveType == LiveType.FISH)
            M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.SET_FISH_COUNT, OnEvent);
        else
            M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.SET_ANIMAL_COUNT, OnEvent);
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE, OnEvent);
    }

    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case NorvelixLibrary.EnumList.EVENT_TYPE.SET_ANIMAL_COUNT:
            case NorvelixLibrary.EnumList.EVENT_TYPE.SET_FISH_COUNT:
                // param is a delta: a count of 3 and a param of 1 give 4. A param of 0 only
                // refreshes the max, which is what the max-count upgrade rows post.
                OnSetLiveCount((int)param);
                break;
            case NorvelixLibrary.EnumList.EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE:
                if ((LiveType)param == liveType)
                {
                    // A new refusal restarts the flash; stopping the running one first keeps two
                    // coroutines from toggling the color together.
                    if (impossibleCreateCor != null)
                    {
                        StopCoroutine(impossibleCreateCor);
                    }
                    impossibleCreateCor = StartCoroutine(ImpossibleCreateCor());
                }
                break;
            default:
                break;
        }
    }

    void Awake()
    {
        // The original color is stored before any flash, so each flash restores it.
        firstTextColor = liveCountText.color;
        InitEventListener();
    }

    void Start()
    {
        UpdateLiveCountText();
    }

    void OnSetLiveCount(int param)
    {
        liveCount += param;
        UpdateLiveCountText();
    }

    public void SpecialEffectSetMaxCount(int param)
    {
        specialEffectMaxCount = param;
        UpdateLiveCountText();
    }

    void UpdateLiveCountText()
    {
        // For example, a base max of 10, a bonus of 2 and a count of 4 display "4/12".
        liveMaxCount = (liveType == LiveType.FISH ? VarList.GetMaxFishCount() : VarList.GetMaxAnimalCount()) + specialEffectMaxCount;
        liveCountText.text = liveCount + "/" + liveMaxCount;
    }

    public IEnumerator ImpossibleCreateCor()
    {
        // The message key is chosen by liveType. Then the text goes red, normal, red for 0.1 s
        // each and ends normal.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue(liveType == LiveType.FISH ? "물고기최대" : "동물최대"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
        liveCountText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        liveCountText.color = firstTextColor;
        yield return new WaitForSeconds(0.1f);
        liveCountText.color = Color.red;
        yield return new WaitForSeconds(0.1f);

        liveCountText.color = firstTextColor;
        impossibleCreateCor = null;
    }
}
