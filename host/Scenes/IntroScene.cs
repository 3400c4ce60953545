// Part of the start: the first scene as its scene file would hold it. One object, kept across scene
// loads, carries the persistent managers (added in the order their Start calls must run: the data
// before the game manager and the localization that read it); O_Load waits for localization and opens
// the game scene.
using UnityEngine;

namespace GameHost
{
    public static class IntroScene
    {
        public static readonly string[] LanguageFiles = { "Korean", "English" };

        public static void Build()
        {
            var managers = new GameObject("Managers");
            managers.AddComponent<M_EventManager>();
            managers.AddComponent<M_DataManager>();
            managers.AddComponent<M_GameManager>();

            M_SoundManager sound = managers.AddComponent<M_SoundManager>();
            foreach (var field in typeof(M_SoundManager).GetFields())
                if (field.FieldType == typeof(AudioSource))
                {
                    var source = new GameObject(field.Name).AddComponent<AudioSource>();
                    source.transform.SetParent(managers.transform);
                    source.loop = field.Name == "BGM";
                    field.SetValue(sound, source);
                }

            LocalizationManager localization = managers.AddComponent<LocalizationManager>();
            localization.languageFileName = LanguageFiles;
            localization.fontKorean = new Font { name = "Korean" };
            localization.fontEnglish = new Font { name = "English" };
            localization.fontNumber = new Font { name = "Number" };

            M_ThirdPartyManager thirdParty = managers.AddComponent<M_ThirdPartyManager>();
            IapManager iap = managers.AddComponent<IapManager>();
            thirdParty.percentTracker = managers.AddComponent<Percent.Event.PercentTracker>();
            thirdParty.uniShare = managers.AddComponent<UniShare>();
            iap.inapp_gem_0 = "inapp_gem_0";
            iap.inapp_gem_1 = "inapp_gem_1";
            iap.inapp_gem_2 = "inapp_gem_2";
            iap.inapp_gem_3 = "inapp_gem_3";
            iap.inapp_gem_4 = "inapp_gem_4";
            iap.inapp_package_0 = "inapp_package_0";
            iap.inapp_package_1 = "inapp_package_1";
            iap.inapp_package_2 = "inapp_package_2";
            iap.inapp_package_3 = "inapp_package_3";
            managers.AddComponent<SocialPlatformManager>();
            managers.AddComponent<O_Facebook>();
            managers.AddComponent<M_AppsFlyer>();

            var load = new GameObject("Load").AddComponent<O_Load>();
            load.targetScene = Scenes.InGame;
            load.goOnStart = true;
            load.isAsync = true;
            load.isHaveLocalize = true;
            load.loadSec = 1f;
        }
    }
}
