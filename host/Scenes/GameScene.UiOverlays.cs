// Part of the start: the game scene's UI half, what lies over the game: the reward fly-in, the sunshine
// rays (skill 0), the song notes (skill 2), the floating texts, the white cover, the IAP loading block, the
// side fillers, the tutorial fingers, and the manager's inspector data (sprite tables, book picture sizes).
using EZObjectPools;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class GameScene
    {
        static void BuildOverlays(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;

            // hearts or gems fly from the field to their counter
            UI_GetRewardPanel reward = SceneKit.Ui<UI_GetRewardPanel>("GetReward", u.root);
            reward.uiHeart = u.uiHeart;
            reward.uiGem = u.uiGem;
            reward.time = 1f;
            reward.heartPanel = SceneKit.Ui("Hearts", reward.transform).transform;
            reward.gemPanel = SceneKit.Ui("Gems", reward.transform).transform;
            // Each panel holds 8 icons, the most that fly at once from one panel.
            for (int i = 0; i < 8; i++)
            {
                UiImage("Heart" + i, reward.heartPanel, 0, 0, 60, 60);
                UiImage("Gem" + i, reward.gemPanel, 0, 0, 60, 60);
            }
            // Both panels start off until a reward is shown.
            reward.heartPanel.gameObject.SetActive(false);
            reward.gemPanel.gameObject.SetActive(false);
            u.getReward = reward;

            // skill 0: sunshine rays drifting left; on at load so each ray registers, then switched off
            GameObject sunshine = SceneKit.Ui("Sunshine", u.root);
            u.sunshineCanvas = sunshine.AddComponent<Canvas>();
            // The canvas is disabled but its object stays active, so each ray's Start still runs
            // while nothing is drawn.
            u.sunshineCanvas.enabled = false;
            m.sunshineCanvas = u.sunshineCanvas;
            // TopX and BottomX are x markers 1800 apart (-900 and 900) that the rays move between.
            Transform top = SceneKit.Ui("TopX", sunshine.transform, -900, 0).transform;
            Transform bottom = SceneKit.Ui("BottomX", sunshine.transform, 900, 0).transform;
            for (int i = 0; i < 4; i++)
            {
                // The rays start 400 apart: x = -600, -200, 200, 600.
                GameObject ray = SceneKit.Ui("Ray" + i, sunshine.transform, -600 + 400 * i, 300);
                // Glow and beam start fully transparent.
                UiImage("Glow", ray.transform, 0, 0, 300, 1800).color = new Color(1f, 1f, 1f, 0f);
                UiImage("Beam", ray.transform, 0, 0, 120, 1800).color = new Color(1f, 1f, 1f, 0f);
                O_OneSunshine one = ray.AddComponent<O_OneSunshine>();
                one.topPosX = top;
                one.bottomPosX = bottom;
            }

            // skill 2: song notes crossing the screen (O_SkillManager switches canvas and notes on and off)
            GameObject songHolder = SceneKit.Ui("Song", u.root);
            u.songCanvas = songHolder.AddComponent<Canvas>();
            u.songCanvas.enabled = false;
            GameObject notes = SceneKit.Ui("Notes", songHolder.transform);
            O_Song song = notes.AddComponent<O_Song>();
            song.horizonStartPos = SceneKit.Ui("HorizonStart", songHolder.transform, -750, 0).transform;
            song.horizonEndPos = SceneKit.Ui("HorizonEnd", songHolder.transform, 750, 0).transform;
            song.verticalStartPos = SceneKit.Ui("VerticalStart", songHolder.transform, 0, -40).transform;
            song.verticalEndPos = SceneKit.Ui("VerticalEnd", songHolder.transform, 0, 40).transform;
            // There are three note sprites.
            song.songSprite = SceneKit.Art("Note", 3);
            song.duringTime = 10f;
            for (int i = 0; i < 6; i++)
            {
                // Each note starts at HorizonStart's x (-750), in rows 80 apart: y = 200, 120, 40,
                // -40, -120, -200.
                GameObject note = SceneKit.Ui("Note" + i, notes.transform, -750, 200 - 80 * i);
                UiImage("Image", note.transform, 0, 0, 80, 80);   // child 0
                note.AddComponent<O_OneSong>();
            }
            // Unlike the sunshine rays, the notes are switched off as a whole at load.
            notes.SetActive(false);
            u.song = song;

            // floating messages (O_PoolManager takes them from this pool); they rise from Start to End
            EZObjectPool pool = SceneKit.Ui<EZObjectPool>("InteractionTexts", u.root);
            pool.Template = u.interactionText;
            // The pool starts at 5 texts and grows when more are needed at once.
            pool.PoolSize = 5;
            pool.AutoResize = true;
            m.interactionTextStartPos = SceneKit.Ui("Start", pool.transform, 0, 250).transform;
            // The texts rise 200, from y 250 to 450.
            m.interactionTextEndPos = SceneKit.Ui("End", pool.transform, 0, 450).transform;
            u.interactionTextPool = pool;

            // the white cover: opaque at load, faded out by the manager; never catches touches
            Image white = UiImage("WhiteCover", u.root, 0, 0, 1242, 2208);
            white.sprite = null;
            white.color = Color.white;
            white.raycastTarget = false;
            m.whiteCover = white.gameObject;

            // blocks the screen while a purchase is in progress
            Image loading = UiImage("Loading", u.root, 0, 0, 1242, 2208);
            loading.sprite = null;
            loading.color = new Color(0f, 0f, 0f, 0.5f);
            UiText("Spinner", loading.transform, "...", 0, 0);      // the spinner's art as text, for `show`
            loading.gameObject.SetActive(false);
            m.loadingPanel = loading.gameObject;

            // letterbox fillers for screens wider than 1242:2208
            UiImage("SideLeft", u.root, -621, 0, 0, 2208).gameObject.AddComponent<O_SideImage>();
            UiImage("SideRight", u.root, 621, 0, 0, 2208).gameObject.AddComponent<O_SideImage>();
        }

        /// <summary>The tutorial canvas: a blocking panel whose children 0..20 are the fingers of the 21 steps
        /// (UI_InGameUIManager.ClickTutorialFinger; the fingers are switched on one at a time). A tap finger
        /// takes the press and runs the step; the drag fingers (10, 12 and 17) only show the gesture: their
        /// steps go on when the player drags on the field (the touch panel is lifted above them meanwhile).</summary>
        static void BuildTutorial(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            GameObject canvas = SceneKit.Ui("Tutorial", u.root);
            m.tutorialCanvas = canvas.AddComponent<Canvas>();
            Image panel = UiImage("Panel", canvas.transform, 0, 0, 1242, 2208);
            panel.sprite = null;
            panel.color = new Color(0f, 0f, 0f, 0f);
            panel.raycastTarget = true;
            m.tutorialPanel = panel.gameObject;

            // where each finger points (the control the step stands for)
            Vector2[] at =
            {
                new Vector2(520, 800),    // 0  close the quest popup
                new Vector2(0, -960),     // 1  create an animal
                new Vector2(450, 600),    // 2  close the book page of the new animal
                new Vector2(560, 740),    // 3  open the quest popup
                new Vector2(0, -200),     // 4  take the quest reward
                new Vector2(520, 800),    // 5  close the quest popup
                new Vector2(-240, -1020), // 6  open the shop tab
                new Vector2(300, -300),   // 7  buy the first object
                new Vector2(560, -1020),  // 8  edit mode
                new Vector2(0, -700),     // 9  place the object
                new Vector2(0, 0),        // 10 drag it into place (drag)
                new Vector2(450, 900),    // 11 Done
                new Vector2(0, 0),        // 12 bring the animal to the object (drag)
                new Vector2(560, 740),    // 13 open the quest popup
                new Vector2(0, -200),     // 14 take the quest reward
                new Vector2(520, 800),    // 15 close the quest popup
                new Vector2(0, -960),     // 16 create another animal
                new Vector2(0, 0),        // 17 merge two animals (drag)
                new Vector2(450, 600),    // 18 close the book page of the new species
                new Vector2(-400, -1020), // 19 open the tree tab
                new Vector2(300, -300),   // 20 level up the tree
            };
            // The fingers are the panel's only children, so finger i is child i, matching the step
            // numbers 0..20.
            for (int i = 0; i < at.Length; i++)
            {
                bool drag = i == 10 || i == 12 || i == 17;
                Image finger = UiImage("Finger" + i, panel.transform, at[i].x, at[i].y, 120, 120);
                if (drag)
                {
                    // A drag finger takes no raycasts, so it never catches the drag it shows.
                    finger.raycastTarget = false;
                    O_FingerDrag d = finger.gameObject.AddComponent<O_FingerDrag>();
                    d.spriteRenderer = finger;
                    d.fingerSprite = SceneKit.Art("Finger");
                    d.clickSprite = SceneKit.Art("FingerPress");
                }
                else
                {
                    O_Finger f = finger.gameObject.AddComponent<O_Finger>();
                    f.finger = SceneKit.Art("Finger");
                    f.click = SceneKit.Art("FingerPress");
                    // A tap finger has its own Button that runs ClickTutorialFinger for its step.
                    Button b = finger.gameObject.AddComponent<Button>();
                    SceneKit.OnClick(b, m, "ClickTutorialFinger");
                }
                // Every finger starts off and is switched on one at a time.
                finger.gameObject.SetActive(false);
            }
        }

        /// <summary>The manager's inspector data: sprite tables sized by the data, book picture sizes, and
        /// the river tab locks gathered while building.</summary>
        static void BuildManagerData(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            // The sprite table lengths (25 animals, 10 fish, 5 special) set the lengths of the
            // book size and position tables below. Each pair has to stay equal.
            m.animalSprite = SceneKit.Art("Animal", 25);
            m.animalThumbnail = SceneKit.Art("AnimalThumbnail", 25);
            m.fishSprite = SceneKit.Art("Fish", 10);
            m.fishThumbnail = SceneKit.Art("FishThumbnail", 10);
            m.specailSprite = SceneKit.Art("Special", 5);
            m.specailThumbnail = SceneKit.Art("SpecialThumbnail", 5);
            m.eggSprite = SceneKit.Art("Egg", 5);
            m.gemSprite = SceneKit.Art("GemPack", 5);
            m.objectThumbnail = SceneKit.Art("Object", 82);

            m.bookAnimalImageSize = Filled(25, 1f);
            m.bookFishImageSize = Filled(10, 1f);
            // Special pictures are drawn at 1.2 scale and 230 high, against 1 and 200 for animals
            // and fish.
            m.bookSpecialImageSize = Filled(5, 1.2f);
            m.bookAnimalImagePosY = Filled(25, 200f);
            m.bookFishImagePosY = Filled(10, 200f);
            m.bookSpecialImagePosY = Filled(5, 230f);

            // ToArray takes the locks gathered up to this point; nothing added later is seen.
            u.riverTabs.inactiveObject = u.riverLocks.ToArray();
            // There are no active objects or texts, only locks to hide and icons in images.
            u.riverTabs.activeObject = new GameObject[0];
            u.riverTabs.images = u.riverIcons.ToArray();
            u.riverTabs.texts = new Text[0];
        }

        static float[] Filled(int count, float value)
        {
            var a = new float[count];
            for (int i = 0; i < count; i++) a[i] = value;
            return a;
        }
    }
}
