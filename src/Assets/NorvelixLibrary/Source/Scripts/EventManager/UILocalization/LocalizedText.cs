/*
 * Ties a UI Text component to a localization key. On Start it subscribes to the change-language
 * event and raises onChangeLanguage once. Each later event raises it again. ChangeText writes the
 * manager's value for key into the Text, if it is hooked to that event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;
    private Text text;
    public bool isNumber;
    public UnityEvent onChangeLanguage;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.CHANGE_LANGUAGE, OnEvent);
    }
    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        if (eventType == NorvelixLibrary.EnumList.EVENT_TYPE.CHANGE_LANGUAGE)
        {
            OnChangeLanguage();
            return;
        }
    }

    private void OnChangeLanguage()
    {
        if (onChangeLanguage != null)
        {
            onChangeLanguage.Invoke();
        }
    }

    public void ChangeText()
    {
        // Relies on Awake having found a Text component on this object.
        text.text = LocalizationManager.instance.GetLocalizedValue(key);
    }

    void Start()
    {
        InitEventListener();
        OnChangeLanguage();
    }
}
