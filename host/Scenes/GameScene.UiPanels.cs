// Part of the start: the game scene's UI half, the panels the bottom tabs open (upgrade, tree, shop, skill,
// gems) and the edit mode drawer. Lists the game fills from prefabs (UI_InGameBuyTapParent,
// UI_InGameUpgradeTapParent, UI_InGameEditParent) are pages of their own, holding nothing but the rows
// they make (the tutorial takes the shop's and the edit drawer's first animal rows by child index 0).
// Pages of one panel switch with a row of tab buttons (UI_InGameUIMovePosTapParent, one page shown).
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class GameScene
    {
        /// <summary>
        /// Builds the five bottom-tab panels under "Panels". Each starts at PanelHiddenY, and their
        /// order (upgrade, tree, shop, skill, gems) is the order given to tapPanels at the end.
        /// </summary>
        static void BuildTabPanels(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            GameObject holder = SceneKit.Ui("Panels", u.root);
            m.inGamePanel = holder.transform;

            // A full-screen (1242 by 2208) image with no sprite and zero alpha, kept off. The
            // bottom tab parent gets it as navShadow.
            Image shadow = UiImage("Shadow", holder.transform, 0, 0, 1242, 2208);
            shadow.sprite = null;
            shadow.color = new Color(0f, 0f, 0f, 0f);
            shadow.gameObject.SetActive(false);

            // 0: upgrade a species, one page per LiveType
            Transform upgrade = SceneKit.Ui("Upgrade", holder.transform, 0, PanelHiddenY).transform;
            // riverIndex 1 is the Fish page here, so the lock badge and the grey icon go on the
            // Fish tab.
            Transform[] upgradePages = PageTabs(u, upgrade, new[] { "Animal", "Fish", "Special" }, 1);
            // Same order as the page names above, so page i lists liveTypes[i].
            LiveType[] liveTypes = { LiveType.ANIMAL, LiveType.FISH, LiveType.SPECIAL };
            for (int i = 0; i < 3; i++)
            {
                UI_InGameUpgradeTapParent list = upgradePages[i].gameObject.AddComponent<UI_InGameUpgradeTapParent>();
                list.liveType = liveTypes[i];
                list.elementPrefab = u.upgradeRow;
                list.elementTreeSprite = SceneKit.Art("UpgradeTree");
            }
            // "no special animals yet" picture on the special page
            GameObject empty = UiImage("Empty", upgrade, 0, -500, 400, 200).gameObject;
            // The empty picture is a child of the panel, not of the Special page, because a list
            // page holds nothing but the rows it makes.
            upgradePages[2].gameObject.AddComponent<UI_SpecialEmptyActiveControl>().emptyObject = empty;
            // Starts hidden. UI_SpecialEmptyActiveControl holds the reference to it.
            empty.SetActive(false);

            // 1: the home tree: level up, auto-create speed, party time, the stat rows
            Transform tree = SceneKit.Ui("Tree", holder.transform, 0, PanelHiddenY).transform;
            // The tree rows are spaced 200 apart, from -300 down to -1700.
            UI_InGameUIHomeTreeUpgrade treeRow = SceneKit.Ui<UI_InGameUIHomeTreeUpgrade>("HomeTree", tree, 0, -300);
            // Fill runs before elementListButton is read on the next line. No field read below is
            // set anywhere in this file before it.
            SceneKit.Fill(treeRow);
            SceneKit.OnClick(treeRow.elementListButton, treeRow, "ClickUpgrade");
            m.homeTreeUprade = treeRow;
            UI_InGameUIHomeTreeAutoCreateCount autoRow = SceneKit.Ui<UI_InGameUIHomeTreeAutoCreateCount>("AutoCreate", tree, 0, -500);
            SceneKit.Fill(autoRow);
            SceneKit.OnClick(autoRow.elementListButton, autoRow, "ClickUpgrade");
            UI_InGamePartyTimeElement party = SceneKit.Ui<UI_InGamePartyTimeElement>("PartyTime", tree, 0, -700);
            // Party time is not filled: its button and cooldown image are built by hand, and the
            // image sits inside the button.
            party.elementListButton = UiButton("Start", party.transform, 300, 0, party, "ClickStart");
            party.elementListImage = UiImage("Cooldown", party.elementListButton.transform, 0, 0, 140, 140);
            // the tree's stat rows, each capped by the tree level
            TreeRow<UI_InGameUIHomeTreeMaxAnimalCount>("MaxAnimalCount", tree, -900);
            TreeRow<UI_InGameUIHomeTreeMaxFishCount>("MaxFishCount", tree, -1100);
            TreeRow<UI_InGameUIHomeTreeMaxCreateCount>("MaxCreateCount", tree, -1300);
            TreeRow<UI_InGameUIHomeTreeGaugeSpeed>("GaugeSpeed", tree, -1500);
            TreeRow<UI_InGameUIHomeTreeFishCreateSpeed>("FishCreateSpeed", tree, -1700);

            // 2: the shop, one page per ObjectType and the eggs
            Transform shop = SceneKit.Ui("Shop", holder.transform, 0, PanelHiddenY).transform;
            // Riverindex 1 again marks Fish. The fifth page, Eggs, is not a buy list.
            Transform[] shopPages = PageTabs(u, shop, new[] { "Animal", "Fish", "Nest", "Deco", "Eggs" }, 1);
            // Only the first four pages take a buy list. The cast ties page index to ObjectType's
            // numeric value, so these page names must keep ObjectType's order.
            for (int i = 0; i < 4; i++)
            {
                UI_InGameBuyTapParent list = shopPages[i].gameObject.AddComponent<UI_InGameBuyTapParent>();
                list.objectType = (ObjectType)i;
                list.elementPrefab = u.buyRow;
            }
            // The tutorial reaches the first animal row as child 0 of this page, so nothing else
            // may be added to it.
            m.likeObjectContnet = shopPages[0];
            for (int i = 0; i < 5; i++)
            {
                // Egg rows run 160 apart from y -300, so the fifth (i = 4) sits at -940.
                UI_InGameBuyEggTapElement egg = SceneKit.Ui<UI_InGameBuyEggTapElement>("Egg" + i, shopPages[4], 0, -300 - 160 * i);
                egg.eggIndex = i;
                SceneKit.Fill(egg);
                SceneKit.OnClick(egg.elementListButton, egg, "ClickBuy");
            }

            // 3: skill upgrades
            Transform skill = SceneKit.Ui("Skill", holder.transform, 0, PanelHiddenY).transform;
            SkillRow<UI_InGameUISkill0>("Sunshine", skill, -300);
            SkillRow<UI_InGameUISkill1>("Rain", skill, -500);
            SkillRow<UI_InGameUISkill2>("Song", skill, -700);

            // 4: gems: free gems by ad (with its cooldown), gems and packages for money
            Transform gems = SceneKit.Ui("Gems", holder.transform, 0, PanelHiddenY).transform;
            // The reward kind goes to ClickReward as an int argument.
            Button free = UiButton("FreeGems", gems, 0, -200, m, "ClickReward", (int)RewardType.GainGem);
            // The label text is a localization key, looked up by UiLocalized.
            UiLocalized("Label", free.transform, "보상", 0, -70);
            UI_GainGemCoolTimeControl freeCool = free.gameObject.AddComponent<UI_GainGemCoolTimeControl>();
            freeCool.button = free;
            freeCool.image = UiImage("Cooldown", free.transform, 0, 0, 140, 140);
            for (int i = 0; i < 5; i++)
            {
                // Gem rows fill the left column (x -250, 140 apart, last at -910). Packages fill
                // the right one (x 300, 180 apart, last at -890).
                UI_InGameBuyGemTapElement row = SceneKit.Ui<UI_InGameBuyGemTapElement>("Gem" + i, gems, -250, -350 - 140 * i);
                row.gemIndex = i;
                SceneKit.Fill(row);
                SceneKit.OnClick(row.elementListButton, row, "ClickBuy");
            }
            for (int i = 0; i < 4; i++)
            {
                UI_PackageElement pack = SceneKit.Ui<UI_PackageElement>("Package" + i, gems, 300, -350 - 180 * i);
                pack.packageIndex = i;
                Button buy = UiButton("Buy", pack.transform, 0, 0, pack, "ClickBuyPackage");
                UiLocalized("Label", buy.transform, "구입", 0, 40);
                // The price starts empty.
                pack.priceText = UiText("Price", buy.transform, "", 0, -40);
                // Info and the detail's Close both call ActiveDetail, with true and false.
                UiButton("Info", pack.transform, -150, 0, pack, "ActiveDetail", true);
                pack.detailPanel = UiImage("Detail", pack.transform, 0, 200, 500, 400).gameObject;
                UiButton("Close", pack.detailPanel.transform, 200, 150, pack, "ActiveDetail", false);
                // The detail is built shown so its Close button can be added, then switched off.
                pack.detailPanel.SetActive(false);
            }

            UI_InGameUIBottomTapParent tabs = holder.AddComponent<UI_InGameUIBottomTapParent>();
            tabs.isOnlyType = false;
            tabs.navShadow = shadow;
            // In the order of the numbered sections above. The bottom tab buttons in u.tabButtons
            // are paired with these by position.
            tabs.tapPanels = new[] { upgrade.gameObject, tree.gameObject, shop.gameObject, skill.gameObject, gems.gameObject };
            tabs.tapButtons = u.tabButtons;
            // Every bottom tab button needs the parent set here; none gets it elsewhere in this
            // file.
            foreach (UI_InGameUIBottomTapButton b in u.tabButtons) b.tapParent = tabs;
            m.bottomTapParent = tabs;

            // river-only page tabs are greyed and locked until tree level 15; the edit drawer's and the
            // book's fish tabs join the list when they are built (arrays set in BuildManagerData)
            u.riverTabs = holder.AddComponent<UI_UnlockRiverLevelPanel>();
        }

        /// <summary>
        /// A filled upgrade row whose button calls ClickUpgrade on the row itself. The constraint
        /// is what provides elementListButton.
        /// </summary>
        static void SkillRow<T>(string name, Transform parent, float y) where T : P_InGameUpgradeTapElement
        {
            T row = SceneKit.Ui<T>(name, parent, 0, y);
            SceneKit.Fill(row);
            SceneKit.OnClick(row.elementListButton, row, "ClickUpgrade");
        }

        /// <summary>
        /// Builds a row exactly as SkillRow does.
        /// </summary>
        static void TreeRow<T>(string name, Transform parent, float y) where T : P_InGameUpgradeTapElement
        {
            SkillRow<T>(name, parent, y);
        }

        /// <summary>A row of page tabs (one page shown at a time) over the pages, which are returned. The
        /// tab at riverIndex gets a lock badge and a greyed icon until the river opens.</summary>
        static Transform[] PageTabs(UiParts u, Transform panel, string[] names, int riverIndex, UI_InGameUIMovePosTapParent tabs = null)
        {
            // BuildEdit passes its own tab parent subclass. Otherwise a plain one is made at the
            // panel's origin.
            if (tabs == null) tabs = SceneKit.Ui<UI_InGameUIMovePosTapParent>("Tabs", panel, 0, 0);
            GameObject tabRow = tabs.gameObject;
            tabs.isOnlyType = true;
            // The active marker sits 20 above the inactive one (-110 against -130). The buttons
            // are placed at the inactive height.
            tabs.activePosY = SceneKit.Ui("ActiveY", tabRow.transform, 0, -110).transform;
            tabs.inactivePosY = SceneKit.Ui("InactiveY", tabRow.transform, 0, -130).transform;

            var pages = new Transform[names.Length];
            var buttons = new P_TapButton[names.Length];
            var pageObjects = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // a page tab takes the click through P_TapButton.OnPointerClick; the Button only shows it is there
                Button b = UiButton(names[i], tabRow.transform, -480 + 200 * i, -130, null, null);
                UI_InGameUIMovePosTapButton tb = b.gameObject.AddComponent<UI_InGameUIMovePosTapButton>();
                tb.tapParent = tabs;
                tb.tapButtonIndex = i;
                tb.backImage = b.GetComponent<Image>();
                tb.iconImage = UiImage("Icon", b.transform, 0, 0, 80, 80);
                tb.activeColor = Color.white;
                tb.inactiveColor = Color.gray;
                buttons[i] = tb;
                if (i == riverIndex)
                {
                    GameObject lockBadge = UiImage("Lock", b.transform, 40, 40, 40, 40).gameObject;
                    // The badge and the icon go to UiParts' river lists, which the river unlock
                    // panel uses to lock and unlock the tab.
                    u.riverLocks.Add(lockBadge);
                    u.riverIcons.Add(tb.iconImage);
                }
                // Each page takes its tab's name and sits at y -300 under the panel. BuildEdit
                // moves its pages afterwards.
                pages[i] = SceneKit.Ui(names[i], panel, 0, -300).transform;
                pageObjects[i] = pages[i].gameObject;
            }
            // buttons[i] and pageObjects[i] share index i, which is also each button's
            // tapButtonIndex.
            tabs.tapButtons = buttons;
            tabs.tapPanels = pageObjects;
            return pages;
        }

        /// <summary>Edit mode: the drawer with the stored objects per ObjectType (its handle opens and closes
        /// it) and the Done button, which O_GameFlow enables only while every placement is valid.</summary>
        static void BuildEdit(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            Transform edit = SceneKit.Ui("Edit", u.root, 0, PanelHiddenY).transform;
            m.bottomObjectEditPanel = edit;

            // The drawer moves 600 between open (0) and closed (-600). The handle moves the same
            // 600, from -380 to -980, so it stays at the drawer's edge.
            m.editOpenPosY = SceneKit.Ui("DrawerOpenPos", edit, 0, 0).transform;
            m.editClosePosY = SceneKit.Ui("DrawerClosePos", edit, 0, -600).transform;
            // The handle's starting place, below both, matches where the handle is created further
            // down.
            m.editCloseButtonFirstPos = SceneKit.Ui("HandleFirstPos", edit, 0, -1300).transform;
            m.editCloseButtonOpenPos = SceneKit.Ui("HandleOpenPos", edit, 0, -380).transform;
            m.editCloseButtonClosePos = SceneKit.Ui("HandleClosePos", edit, 0, -980).transform;

            Transform drawer = SceneKit.Ui("Drawer", edit, 0, 0).transform;
            m.bottomTapPanelBack = drawer;
            // Passed into PageTabs, so this subclass gets the tab buttons and pages instead of a
            // plain tab parent.
            UI_InGameUIMovePosEditTapParent tabsParent = SceneKit.Ui<UI_InGameUIMovePosEditTapParent>("Tabs", drawer, 0, -420);
            Transform[] pages = PageTabs(u, drawer, new[] { "Animal", "Fish", "Nest", "Deco" }, 1, tabsParent);
            for (int i = 0; i < 4; i++)
            {
                // Overrides the -300 that PageTabs gave each page.
                pages[i].localPosition = new Vector3(0, -700, 0);
                UI_InGameEditParent list = pages[i].gameObject.AddComponent<UI_InGameEditParent>();
                list.objectType = (ObjectType)i;
                list.elementPrefab = u.editRow;
            }
            // The tutorial takes the first animal row of this page by child index 0.
            m.likeObjectEditContnet = pages[0];
            // Built after PageTabs because tapButtons is only filled there. Badge i sits on tab i
            // and starts hidden.
            tabsParent.newObjects = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                tabsParent.newObjects[i] = UiImage("New", tabsParent.tapButtons[i].transform, -40, 40, 40, 40).gameObject;
                tabsParent.newObjects[i].SetActive(false);
            }

            // Starts hidden at HandleFirstPos (-1300).
            Button handle = UiButton("Handle", edit, 0, -1300, m, "ClickEditOpenOrClose");
            m.editCloseButton = handle.transform;
            m.editCloseButtonArrow = UiImage("Arrow", handle.transform, 0, 0, 60, 60).transform;
            handle.gameObject.SetActive(false);

            // ClickEditMode is called with false.
            Button done = UiButton("Done", edit, 450, 900, m, "ClickEditMode", false);
            m.editCompleteButton = done;
            // A localization key, as on the other labels.
            m.editCompleteButtonText = UiLocalized("Label", done.transform, "업적완료");
        }
    }
}
