/*
 * Loads one JSON table of key/value strings per language from Resources, keeps the active
 * language's table, and answers text and font lookups against it. One persistent instance is kept.
 * Start defers loading by one frame, then picks the active table from saved user data or, on a
 * first visit, from the system language. Switching language swaps the active table and posts
 * change events so listeners refresh text and fonts. Callers should check GetIsReady before doing
 * lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using NorvelixLibrary.EnumList;
using CodeStage.AntiCheat.ObscuredTypes;

public class LocalizationManager : MonoBehaviour {

    public Font fontKorean;
    public Font fontEnglish;
    public Font fontNumber;

    public static LocalizationManager instance;
    public LanguageType nowLanguage;

    /// <summary>
    /// Keyed by the enum value equal to each file's index in languageFileName.
    /// </summary>
    private Dictionary<LanguageType, Dictionary<string, string>> localizedTextLanguage = new Dictionary<LanguageType, Dictionary<string, string>>();
    private Dictionary<string, string> localizedText = new Dictionary<string, string>();

    private string missingTextString = "Localized text not found";
    
    private bool isReady = false;

    public string[] languageFileName;

    /// <summary>
    /// The first instance becomes the shared one, and later copies destroy their GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private IEnumerator Start()
    {
        // Awake 가 모두 호출된 이후에 실행
        yield return null;

        LoadLocalizedText();
    }
    
    /// <summary>
    /// Throws KeyNotFoundException if that language's file did not load. The language event is
    /// posted before the font event.
    /// </summary>
    public void ChangeLocalizedText(LanguageType language)
    {
        nowLanguage = language;
        localizedText = localizedTextLanguage[language];
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_LANGUAGE, this, null);
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_FONT, this, null);
    }

    public void LoadLocalizedText()
    {
        // The array order must match LanguageType, because index i is cast to the enum. A missing
        // file is logged and its language is left out.
        for(int i = 0; i < languageFileName.Length; i++)
        {
            Dictionary<string, string> localizedText = new Dictionary<string, string>();

            LocalizationData loadedData;

            TextAsset tmpFile = Resources.Load("Localize/" + languageFileName[i]) as TextAsset;

            loadedData = tmpFile != null ? JsonUtility.FromJson<LocalizationData>(tmpFile.text) : null;
            
            if (loadedData != null)
            {
                for (var j = 0; j < loadedData.items.Length; j++)
                {
                    // Add throws if a key appears twice within one file.
                    localizedText.Add(loadedData.items[j].key, loadedData.items[j].value);
                }

                localizedTextLanguage.Add((LanguageType) i, localizedText);
            }
            else
            {
                Debug.LogError("Cannot find file!");
            }
        }
        
        // No visitCount key counts as a first visit. A Korean system gets Korean, and every other
        // system language gets English.
        if (!ObscuredPrefs.HasKey("visitCount"))
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                localizedText = localizedTextLanguage[LanguageType.KOREAN];
                M_DataManager.Instance.OnUpdateNowLanguage(LanguageType.KOREAN);
            }
            else
            {
                localizedText = localizedTextLanguage[LanguageType.ENGLISH];
                M_DataManager.Instance.OnUpdateNowLanguage(LanguageType.ENGLISH);
            }
        }
        else
        {
            localizedText = localizedTextLanguage[M_DataManager.Instance.dbUser.nowLanguage];
        }
        // Read back from user data rather than taken from the branch above.
        nowLanguage = M_DataManager.Instance.dbUser.nowLanguage;

        // Set only after every file is processed and the active table is chosen.
        isReady = true;
    }

    public Font GetFont()
    {
        switch (nowLanguage)
        {
            case LanguageType.KOREAN:
                return fontKorean;
            case LanguageType.ENGLISH:
                return fontEnglish;
            // Any language other than Korean or English falls back to the Korean font.
            default:
                return fontKorean;

        }
    }
    public string GetLocalizedValue(string key)
    {
        // A missing key returns the placeholder string instead of throwing.
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
       
            result = localizedText[key];

        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }

}
