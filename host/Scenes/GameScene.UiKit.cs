// Part of the start: the game scene's UI half, shared pieces: what one part of the UI build hands to the
// next (UiParts), small makers for images, labels, localized labels, buttons and popups, and the row
// prefabs (under the inactive root "UiPrefabs", as prefab assets: they never get messages, their copies do).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class GameScene
    {
        public partial class Refs
        {
            // The UI half's own objects, from BuildUi to LinkUi (not a cross reference).
            internal UiParts ui;
        }

        /// <summary>What the parts of the UI build hand to each other.</summary>
        internal sealed class UiParts
        {
            public UI_InGameUIManager uiManager;
            public Transform root, prefabs;

            // prefabs
            public GameObject buyRow, editRow, upgradeRow, bookCell, achievementRow, dayAchievementRow, interactionText;

            // parts other parts point at
            public UI_InGameTouchPanel touchPanel;
            public UI_InGameCreateButton createButton;
            public UI_InGameUILiveCount animalCount, fishCount;
            public Transform uiHeart, uiGem;
            public GameObject bookNew, achievementNew, fishLock;
            public UI_InGameUIBottomTapButton[] tabButtons;
            public UI_GetRewardPanel getReward;
            public UI_InGameLockIcon riverLock;
            public O_Song song;
            public Canvas songCanvas, sunshineCanvas;
            public EZObjectPools.EZObjectPool interactionTextPool;
            // river-only page tabs, greyed and locked until tree level 15 (one UI_UnlockRiverLevelPanel)
            public UI_UnlockRiverLevelPanel riverTabs;
            /// <summary>
            /// These lists start empty so builders can append locks and icons; BuildManagerData
            /// copies them into the river tab panel.
            /// </summary>
            public List<GameObject> riverLocks = new List<GameObject>();
            public List<Image> riverIcons = new List<Image>();
        }

        // ---- makers ----

        static Image UiImage(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            // The object's name is also its art key, so every image named "Icon" gets the same
            // sprite unless it is reassigned.
            Image i = SceneKit.Ui<Image>(name, parent, x, y);
            i.rectTransform.sizeDelta = new Vector2(w, h);
            i.sprite = SceneKit.Art(name);
            return i;
        }

        static Text UiText(string name, Transform parent, string text = "", float x = 0, float y = 0)
        {
            Text t = SceneKit.Label(name, parent, text, x, y);
            // Every label is 300x60 unless its caller resizes it, as the floating text prefab
            // does.
            t.rectTransform.sizeDelta = new Vector2(300, 60);
            return t;
        }

        /// <summary>A static label whose text comes from a localization key; a language switch renews it.</summary>
        static Text UiLocalized(string name, Transform parent, string key, float x = 0, float y = 0)
        {
            Text t = UiText(name, parent, "", x, y);
            LocalizedText l = t.gameObject.AddComponent<LocalizedText>();
            l.key = key;
            // The component listens to its own language event, so a language switch calls
            // ChangeText on it.
            l.onChangeLanguage.AddPersistentListener(l, "ChangeText");
            return t;
        }

        static Button UiButton(string name, Transform parent, float x, float y, Object target, string method, params object[] args)
        {
            Button b = SceneKit.Button(name, parent, target, method, args);
            b.transform.localPosition = new Vector3(x, y, 0);
            ((RectTransform)b.transform).sizeDelta = new Vector2(140, 140);
            // The button's sprite is also looked up by its name. This expects the Button's object
            // to carry an Image.
            b.GetComponent<Image>().sprite = SceneKit.Art(name);
            return b;
        }

        /// <summary>A popup as UI_InGameUIManager.ActivePopUpControl drives it: a full-screen backdrop Image (the
        /// panel, switched on and off) and its window (the popup, scaled in). Content sits on the panel.</summary>
        static GameObject UiPopup(string name, Transform parent, bool active, out Transform window)
        {
            Image back = UiImage(name, parent, 0, 0, 1242, 2208);
            back.sprite = null;
            // The backdrop has no sprite and is 90% black. `active` only sets its state at load.
            back.color = new Color(0f, 0f, 0f, 0.9f);
            window = UiImage("Window", back.transform, 0, 0, 1000, 1300).transform;
            back.gameObject.SetActive(active);
            return back.gameObject;
        }

        static void SetPrivate(object target, string field, object value)
        {
            // The lookup is on the runtime type only, so a private field declared on a base class
            // is not found.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        // ---- row prefabs ----

        static void BuildUiPrefabs(UiParts u)
        {
            GameObject holder = SceneKit.Ui("UiPrefabs", null);
            // The root is inactive, so the prefabs never run Awake or Start. Copies placed under
            // active parents do.
            holder.SetActive(false);
            u.prefabs = holder.transform;

            // shop row: one object for hearts or gems
            var buy = SceneKit.Ui<UI_InGameBuyTapElement>("BuyRow", u.prefabs);
            // Fill runs first, since the next line reads buy.elementListButton.
            SceneKit.Fill(buy);
            SceneKit.OnClick(buy.elementListButton, buy, "ClickBuy");
            u.buyRow = buy.gameObject;

            // edit drawer row: place one stored object
            var edit = SceneKit.Ui<UI_InGameEditElement>("EditRow", u.prefabs);
            SceneKit.Fill(edit);
            SceneKit.OnClick(edit.editButton, edit, "ClickActive");
            edit.newObject.SetActive(false);
            u.editRow = edit.gameObject;

            // upgrade tab row: level up one species; the picture opens its book page
            var up = SceneKit.Ui<UI_InGameUIUpgradeElement>("UpgradeRow", u.prefabs);
            SceneKit.Fill(up);
            SceneKit.OnClick(up.elementListButton, up, "ClickUpgrade");
            UiButton("Info", up.transform, -400, 0, up, "ClickInfo");
            u.upgradeRow = up.gameObject;

            // book cell
            var cell = SceneKit.Ui<UI_InGameBookPanelElement>("Cell", u.prefabs);
            cell.newImage = UiImage("New", cell.transform, 50, 50, 40, 40).gameObject;
            SceneKit.Fill(cell);
            SceneKit.OnClick(cell.bookElementButton, cell, "ClickShowBook");
            // The book cell's "New" badge starts off.
            cell.newImage.SetActive(false);
            u.bookCell = cell.gameObject;

            // Regular achievement rows get 5 stars and day rows none.
            u.achievementRow = AchievementRowPrefab<UI_InGameAchievementPanelElement>("AchievementRow", u.prefabs, 5);
            u.dayAchievementRow = AchievementRowPrefab<UI_InGameAchievementPanelElementDay>("DayAchievementRow", u.prefabs, 0);

            // floating message text (pooled)
            Text text = UiText("InteractionText", u.prefabs);
            text.rectTransform.sizeDelta = new Vector2(1000, 80);
            var inter = text.gameObject.AddComponent<O_InteractionText>();
            inter.contentText = text;
            u.interactionText = text.gameObject;
        }

        static GameObject AchievementRowPrefab<T>(string name, Transform parent, int stars) where T : UI_InGameAchievementPanelElement
        {
            T row = SceneKit.Ui<T>(name, parent);
            // the gauge front and its count sit in its back: the row hides the back (the front's parent) at the last level
            Image gaugeBack = UiImage("Gauge", row.transform, 0, -40, 400, 30);
            row.elementListGaugeFront = UiImage("Front", gaugeBack.transform, 0, 0, 400, 30);
            row.elementListGaugeText = UiText("elementListGaugeText", gaugeBack.transform);
            row.elementListStarList = new Image[stars];
            // The stars step 40 apart: x = -200, -160, -120, -80, -40 for five stars.
            for (int i = 0; i < stars; i++) row.elementListStarList[i] = UiImage("Star" + i, row.transform, -200 + 40 * i, 40, 30, 30);
            SceneKit.Fill(row);
            SceneKit.OnClick(row.elementListButton, row, "ClickComplete");
            // The completed mark starts off.
            row.completeImage.SetActive(false);
            return row.gameObject;
        }
    }
}
