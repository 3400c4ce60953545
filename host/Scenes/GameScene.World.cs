// Part of the start: the world half of the game scene, as the scene file would hold it: the camera with
// Lean Touch, the island (ground and river colliders and the points the game reads), the home tree, the
// pools and their prefabs, the gold fruit, the river's egg spawner, the quiz and skill managers and the
// game flow.
//
// The world (world units; the camera looks down from z = -5, so that creatures the game spawns 5 units
// in front of it stand at z = 0 like the objects, and their distances to objects are flat):
//   land (layer Ground)   x -46..46, y -56..82   the island; the home tree stands at (0, 0)
//   river (layer River)   x -46..46, y -82..-56  along the island's south edge; fish eggs appear in
//                                                x -36..36, y -76..-62
//   the camera's view is centred on (0, 0) with orthographicSize VarList.GetCameraSize(tree level):
//   11 at level 1 (x -6.2..6.2, y -11..11), 50 at level 14 (x -28.1..28.1, y -50..50, the river still
//   out of sight), 80 at level 15 (x -45..45, y -80..80, the river in view). The game copies the view's
//   corners into the range lives walk in and the camera pans in, at start and after each level-up.
//   desert: x < -8 and y > 15; the tutorial drags object 0 to (2.5, -4); the river's lock icon aims at
//   (0, -66); the gold fruit appears in x -4..4, y 1..6 (the tree's crown).
//
// Creation order is the Awake/Start order: the pool manager before the game flow (whose Start loads the
// saved island through the pools' events); the game flow and the skill manager are made in LinkWorld,
// after the UI half, so that the UI counters (coins per second) listen before the saved lives report in,
// and the game flow is awake before the skill manager (which may restart a saved rain in its Awake).
using System;
using System.Collections.Generic;
using EZObjectPools;
using Lean.Touch;
using UnityEngine;
using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// Stands in for the screen-space canvas the camera's corner markers were anchored on in the original
    /// scene (a Canvas in "Screen Space - Camera" mode keeps its rect on the camera's view): after each
    /// frame's updates it puts the two corner children at the corners of the orthographic view, so they
    /// follow the zoom the way anchored UI does. The game reads them (O_GameFlow, O_RainDrop, the lock icon).
    /// </summary>
    public class CameraViewCorners : MonoBehaviour
    {
        public Camera cam;
        public Transform topLeft, bottomRight;

        /// <summary>
        /// This runs in LateUpdate so the corners follow a zoom that LeanCameraZoom applied earlier
        /// in the same frame.
        /// </summary>
        void LateUpdate() { Place(); }

        public void Place()
        {
            if (cam == null || topLeft == null || bottomRight == null) return;
            // The corner children sit at local z = -camera z, so with the camera at z = -5 they
            // land on the world plane z = 0, where the objects stand. Half-width is size times
            // aspect: size 11 at aspect 0.5625 gives x -6.2..6.2.
            float h = cam.orthographicSize, w = h * cam.aspect, z = -cam.transform.position.z;
            topLeft.localPosition = new Vector3(-w, h, z);
            bottomRight.localPosition = new Vector3(w, -h, z);
        }
    }

    public static partial class GameScene
    {
        public partial class Refs
        {
            // the world half's own parts, made in BuildWorld and wired in LinkWorld
            internal WorldBuilder.Parts world;
        }

        static partial void BuildWorld(Refs refs) { WorldBuilder.Build(refs); }
        static partial void LinkWorld(Refs refs) { WorldBuilder.Link(refs); }
    }

    /// <summary>The world half of the game scene (GameScene.BuildWorld / LinkWorld).</summary>
    internal static partial class WorldBuilder
    {
        internal class Parts
        {
            public LeanFingerTap doubleTap;
            public Transform groundTopLeft, groundBottomRight, grounds, river, desert;
            public O_Rain rainPrefab;
        }

        // ---- the layout (see the top comment) ----
        const float LandTop = 82f, LandBottom = -56f, RiverBottom = -82f, Half = 46f;
        static readonly Vector2 DesertPos = new Vector2(-8f, 15f);
        static readonly Vector2 TutorialDragPos = new Vector2(2.5f, -4f);
        static readonly Vector2 LockAim = new Vector2(0f, -66f);
        static readonly Vector2 FishTopLeft = new Vector2(-36f, -62f), FishBottomRight = new Vector2(36f, -76f);
        static readonly Vector2 FruitTopLeft = new Vector2(-4f, 6f), FruitBottomRight = new Vector2(4f, 1f);
        const float ZoomMin = 7f;

        public static void Build(GameScene.Refs refs)
        {
            var parts = new Parts();
            // Assigned before anything else is built, because BuildPools stores the rain prefab in
            // refs.world.
            refs.world = parts;

            // Lean Touch: turns the player's touches into fingers; a double tap zooms (wired in LinkWorld)
            GameObject lean = Obj("LeanTouch", null);
            lean.AddComponent<LeanTouch>();
            parts.doubleTap = lean.AddComponent<LeanFingerTap>();
            parts.doubleTap.RequiredTapCount = 2;

            // The camera must come before the island, because BuildIsland sets the range on
            // refs.leanCameraMove, which BuildCamera fills.
            BuildCamera(refs);
            BuildIsland(refs, parts);
            BuildHomeTree(refs);

            var prefabs = Obj("WorldPrefabs", null);
            // Inactive before the templates are added, so pool templates under it never show or
            // run in the scene themselves.
            prefabs.SetActive(false);
            BuildPools(refs, prefabs.transform);

            BuildGoldFruit(refs);

            // Placed at y = -69, the middle of the river band.
            refs.eggFishCreater = Obj<O_EggFishCreater>("EggFishCreater", null, 0, (LandBottom + RiverBottom) / 2);
            Obj<O_QuizManager>("QuizManager", null);
        }

        static void BuildCamera(GameScene.Refs refs)
        {
            // Clamped to 1 because a saved level of 0 would give size 8 (11 - 3), smaller than the
            // level-1 view.
            int level = Math.Max(1, M_DataManager.Instance.dbUser.nowHomeTreeLevel);
            float size = VarList.GetCameraSize(level);

            GameObject go = Obj("Main Camera", null);
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -5);
            Camera cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = size;
            LeanCameraMove move = go.AddComponent<LeanCameraMove>();
            LeanCameraZoom zoom = go.AddComponent<LeanCameraZoom>();
            // Min keeps ZoomMin from exceeding ZoomMax when the view is smaller than 7. At level 1
            // the zoom spans 7..11.
            zoom.ZoomMin = Math.Min(ZoomMin, size);
            zoom.ZoomMax = size;
            O_MainCamera main = go.AddComponent<O_MainCamera>();

            Transform topLeft = Obj("CameraTopLeft", go.transform).transform;
            Transform bottomRight = Obj("CameraBottomRight", go.transform).transform;
            CameraViewCorners corners = go.AddComponent<CameraViewCorners>();
            corners.cam = cam;
            corners.topLeft = topLeft;
            corners.bottomRight = bottomRight;
            // Placed once now so the corners already hold the view before the first LateUpdate,
            // since the game copies them at start.
            corners.Place();

            // the title picture the first-play tutorial fades out, in front of the camera
            SpriteRenderer first = Sprite("FirstTutorialSprite", go.transform, 0, 0, 100, "first tutorial");
            // Local z 5 from a camera at z = -5 puts the picture at world z = 0, inside the view.
            first.transform.localPosition = new Vector3(0, 0, 5);

            refs.camera = cam;
            refs.mainCamera = main;
            refs.leanCameraMove = move;
            refs.leanCameraZoom = zoom;
            refs.cameraTopLeft = topLeft;
            refs.cameraBottomRight = bottomRight;
            refs.firstTutorialSprite = first;
        }

        /// <summary>The island: one land collider (layer Ground) and one river collider (layer River), each
        /// with children spread over it (O_GameFlow.GetNearTransform sends a fish back to the nearest river
        /// child); the range corners the game fills from the camera; the desert, tutorial and lock points.</summary>
        static void BuildIsland(GameScene.Refs refs, Parts parts)
        {
            Transform island = Obj("Island", null).transform;

            // The land is centred at y = 13 and sized 92 x 138, covering x -46..46 and y -56..82.
            GameObject grounds = Obj("Grounds", island, 0, (LandTop + LandBottom) / 2);
            grounds.layer = Layer("Ground");
            grounds.AddComponent<BoxCollider2D>().size = new Vector2(2 * Half, LandTop - LandBottom);
            float groundsY = (LandTop + LandBottom) / 2;
            int n = 0;
            foreach (float y in new[] { -40f, 0f, 40f, 70f })
                foreach (float x in new[] { -30f, 0f, 30f })
                    Obj("Ground" + n++, grounds.transform, x, y - groundsY);

            GameObject river = Obj("River", island, 0, (LandBottom + RiverBottom) / 2);
            river.layer = Layer("River");
            // The river is 92 x 26, centred at y = -69. Its nine children run along x -40..40, 10
            // apart, at the river's middle.
            river.AddComponent<BoxCollider2D>().size = new Vector2(2 * Half, LandBottom - RiverBottom);
            for (int x = -40, i = 0; x <= 40; x += 10, i++)
                Obj("River" + i, river.transform, x, 0);

            parts.grounds = grounds.transform;
            parts.river = river.transform;
            // Both range corners are left at the origin here. The game moves them to the camera's
            // view corners at start and after each level-up.
            parts.groundTopLeft = Obj("GroundTopLeft", island).transform;
            parts.groundBottomRight = Obj("GroundBottomRight", island).transform;
            parts.desert = Obj("DesertPos", island, DesertPos.x, DesertPos.y).transform;
            refs.tutorialDragPos0 = Obj("TutorialDragPos0", island, TutorialDragPos.x, TutorialDragPos.y).transform;
            refs.lockIconAim = Obj("LockIconAim", island, LockAim.x, LockAim.y).transform;

            // The camera pans within the same two transforms the lives walk in, so both ranges
            // always agree.
            refs.leanCameraMove.RangeTopLeft = parts.groundTopLeft;
            refs.leanCameraMove.RangeBottomRight = parts.groundBottomRight;
        }

        /// <summary>The home tree: one picture set per three levels (O_MainTree shows child level/3), each
        /// with its O_ControlPosZ and its renderers, the shadow last.</summary>
        static void BuildHomeTree(GameScene.Refs refs)
        {
            O_MainTree tree = Obj<O_MainTree>("HomeTree", null);
            Transform set = Obj("ImageSet", tree.transform).transform;
            // With riverUnlockLevel 15 this gives max(6, 6) = 6 stages (0..5). Raising the unlock
            // level adds stages at level/3 + 1.
            int stages = Math.Max(6, VarList.riverUnlockLevel / 3 + 1);   // level 15 shows child 5
            for (int i = 0; i < stages; i++)
            {
                GameObject stage = Obj("Stage" + i, set);
                // Each stage is 0.5 larger than the one before: stage 0 is scale 1, stage 5 is
                // scale 3.5.
                stage.transform.localScale = new Vector3(1 + 0.5f * i, 1 + 0.5f * i, 1);
                var posZ = stage.AddComponent<O_ControlPosZ>();
                SpriteRenderer image = Sprite("Tree", stage.transform, 0, 2f, 0, "home tree " + i);
                SpriteRenderer shadow = Sprite("Shadow", stage.transform, 0, -0.3f, -5, "home tree shadow");
                posZ.sprite = new[] { image };
                posZ.trans = new[] { image.transform, shadow.transform };
                posZ.pivotTrans = stage.transform;
                // Only stage 0 starts shown. O_MainTree switches to the stage for the current
                // level.
                stage.SetActive(i == 0);
            }
            tree.homeTreeImageSet = set;
            // the trunk holds its ground: an object placed on it overlaps, as on another object
            GameObject trunk = Obj("Trunk", tree.transform);
            trunk.layer = LayerMask.NameToLayer("SetRangeCollider");
            BoxCollider2D trunkCollider = trunk.AddComponent<BoxCollider2D>();
            trunkCollider.size = new Vector2(3f, 3f);
            // A 3 x 3 trigger on the SetRangeCollider layer, centred on the tree.
            trunkCollider.isTrigger = true;
            refs.homeTree = tree;
        }

        static EZObjectPool Pool(string name, Transform parent, GameObject template, int size)
        {
            EZObjectPool pool = Obj<EZObjectPool>(name, parent);
            pool.Template = template;
            pool.PoolSize = size;
            // With AutoResize the sizes given here are starting counts, not caps.
            pool.AutoResize = true;
            return pool;
        }

        /// <summary>O_PoolManager and its pools, one per live index and type, per object (and per turned
        /// direction of the fences), and for drops, icons, bubbles and effects.</summary>
        static void BuildPools(GameScene.Refs refs, Transform prefabs)
        {
            O_PoolManager pm = Obj<O_PoolManager>("PoolManager", null);
            Transform p = pm.transform;
            M_DataManager dm = M_DataManager.Instance;

            int animals = dm.liveInfo[LiveType.ANIMAL].Length, fish = dm.liveInfo[LiveType.FISH].Length;
            int specials = dm.liveInfo[LiveType.SPECIAL].Length, eggs = dm.liveInfo[LiveType.EGG].Length;
            int objects = dm.objectInfo.Length;

            pm.animalPool = new EZObjectPool[animals];
            for (int i = 0; i < animals; i++)
                pm.animalPool[i] = Pool("Animal" + i, p, LivePrefab(prefabs, "Animal" + i, AnimalClass(i), LiveType.ANIMAL, i, "animal " + i).gameObject, 2);

            pm.fishPool = new EZObjectPool[fish];
            // Fish index 0 uses the fish egg prefab, not a LivePrefab, so the loop below starts at
            // 1.
            pm.fishPool[0] = Pool("Fish0", p, FishEggPrefab(prefabs).gameObject, 3);
            for (int i = 1; i < fish; i++)
                pm.fishPool[i] = Pool("Fish" + i, p, LivePrefab(prefabs, "Fish" + i, typeof(O_Fish), LiveType.FISH, i, "fish " + i).gameObject, 2);

            pm.specialPool = new EZObjectPool[specials];
            for (int i = 0; i < specials; i++)
                pm.specialPool[i] = Pool("Special" + i, p, LivePrefab(prefabs, "Special" + i, typeof(O_Special), LiveType.SPECIAL, i, "special " + i).gameObject, 1);

            pm.eggPool = new EZObjectPool[eggs];
            for (int i = 0; i < eggs; i++)
                pm.eggPool[i] = Pool("Egg" + i, p, LivePrefab(prefabs, "Egg" + i, typeof(O_Egg), LiveType.EGG, i, "egg " + i).gameObject, 1);

            pm.objectPool = new EZObjectPool[objects];
            for (int i = 0; i < objects; i++)
                pm.objectPool[i] = Pool("Object" + i, p, ObjectPrefab(prefabs, "Object" + i, i, 0).gameObject, 1);

            // the fences turn: direction 0 is the object's own pool, direction 1 a turned copy
            var rotatable = new List<O_PoolManager.PossibleRotateObject>();
            for (int i = 0; i < objects; i++)
            {
                if (!dm.objectInfo[i].isPossibleRotate) continue;
                // Only objects marked isPossibleRotate get a second pool. The pair's array index
                // is the direction, so direction 0 reuses the object's own pool.
                EZObjectPool turned = Pool("Object" + i + "Dir1", p, ObjectPrefab(prefabs, "Object" + i + "Dir1", i, 1).gameObject, 1);
                rotatable.Add(new O_PoolManager.PossibleRotateObject
                {
                    objectIndex = i,
                    objectName = "오브젝트이름" + i,
                    objectPool = new[] { pm.objectPool[i], turned },
                });
            }
            pm.PossibleRotateObjectList = rotatable.ToArray();

            pm.goldEffectPool = Pool("GoldEffect", p, EffectPrefab(prefabs, "GoldEffect", typeof(O_GoldEffectPart), "Inactive", 1f), 4);
            pm.waterEffectPool = Pool("WaterEffect", p, EffectPrefab(prefabs, "WaterEffect", typeof(EffectActiveControl), "AnimationFinish", 0.8f), 3);
            pm.birthEffectPool = Pool("BirthEffect", p, EffectPrefab(prefabs, "BirthEffect", typeof(EffectActiveControl), "AnimationFinish", 1.2f), 3);
            pm.birthCloudEffectPool = Pool("BirthCloudEffect", p, EffectPrefab(prefabs, "BirthCloudEffect", typeof(EffectActiveControl), "AnimationFinish", 0.8f), 3);
            pm.followIconPool = Pool("FollowIcon", p, FollowIconPrefab(prefabs).gameObject, 3);
            pm.emotionBubblePool = Pool("EmotionBubble", p, EmotionBubblePrefab(prefabs).gameObject, 3);
            pm.createCoinObjectPool = Pool("Heart", p, CoinPrefab(prefabs, "Heart", true).gameObject, 8);
            pm.createGemObjectPool = Pool("Gem", p, CoinPrefab(prefabs, "Gem", false).gameObject, 2);

            pm.createFishPosTopLeft = Obj("CreateFishPosTopLeft", p, FishTopLeft.x, FishTopLeft.y).transform;
            pm.createFishPosBottomRight = Obj("CreateFishPosBottomRight", p, FishBottomRight.x, FishBottomRight.y).transform;

            // the rain drops' prefab waits here for the skill manager's rain pool (made in LinkWorld)
            refs.world.rainPrefab = RainPrefab(prefabs);
            refs.poolManager = pm;
        }

        /// <summary>The gold fruit (the "gold apple"): hidden until O_GoldFruitManager shows it somewhere in
        /// the tree's crown; tapping it (tag GoldFruit, on a layer the touch panel picks) opens its popup.
        /// Its sparkles (O_GoldEffect) run while it is shown.</summary>
        static void BuildGoldFruit(GameScene.Refs refs)
        {
            O_GoldFruitManager manager = Obj<O_GoldFruitManager>("GoldFruitManager", null);
            manager.createTopLeft = Obj("CreateTopLeft", manager.transform, FruitTopLeft.x, FruitTopLeft.y).transform;
            // Crown area from (-4, 6) to (4, 1): x -4..4, y 1..6.
            manager.createBottomRight = Obj("CreateBottomRight", manager.transform, FruitBottomRight.x, FruitBottomRight.y).transform;

            SpriteRenderer fruit = Sprite("GoldFruit", manager.transform, 0, 3f, 30, "gold fruit");
            fruit.gameObject.layer = Layer("Nest");
            fruit.gameObject.tag = "GoldFruit";
            fruit.gameObject.AddComponent<CircleCollider2D>().radius = 0.8f;
            GameObject sparkles = Obj("Sparkles", fruit.transform);
            O_GoldEffect effect = sparkles.AddComponent<O_GoldEffect>();
            effect.createPosLeftTop = Obj("LeftTop", sparkles.transform, -1f, 1f).transform;
            effect.createPosRightBottom = Obj("RightBottom", sparkles.transform, 1f, -1f).transform;
            // Hidden only after its collider and sparkles are attached, so the whole fruit starts
            // inactive.
            fruit.gameObject.SetActive(false);
            manager.goldFruit = fruit.gameObject;
            refs.goldFruitManager = manager;
        }

        public static void Link(GameScene.Refs refs)
        {
            Parts parts = refs.world;

            // the game flow, after the UI half's objects (see the top comment)
            O_GameFlow flow = Obj<O_GameFlow>("GameFlow", null);
            // The flow's fields are set before it is stored in refs, so nothing else in the scene
            // needs them yet.
            flow.nowGameState = GameState.NORMAL;
            flow.isNowObjectActiveModeOn = true;
            flow.groundTopLeft = parts.groundTopLeft;
            flow.groundBottomRight = parts.groundBottomRight;
            flow.cliffGroundsParent = parts.grounds;
            flow.riverGroundsParent = parts.river;
            flow.cameraTopLeft = refs.cameraTopLeft;
            flow.cameraBottomRight = refs.cameraBottomRight;
            flow.decideDesertPos = parts.desert;
            flow.O_MainCamera = refs.camera;
            flow.exeptObjectDescriptionList = ExceptDescriptions();
            // Objects 72..81 (10 entries) each cost 10 more gems per copy bought. Lives 0..4 cost
            // 5 more gems per upgrade level.
            flow.buyObjectGemRequireRiseList = Rises(72, 81, 10);
            flow.upgradeSpecialGemRequireRiseList = Rises(0, 4, 5);
            flow.uiManager = refs.uiManager;
            flow.animalCountUi = refs.animalCountUi;
            flow.animalCreationUi = refs.createButton;
            refs.gameFlow = flow;

            // the skill manager and the rain of skill 1, after the game flow (its Awake may restart a rain)
            O_SkillManager skills = Obj<O_SkillManager>("SkillManager", null);
            O_RainDrop rain = Obj<O_RainDrop>("RainDrop", skills.transform);
            // 20 drops to start, parented under the rain so they move with the skill manager.
            rain.rainPool = Pool("RainPool", rain.transform, parts.rainPrefab.gameObject, 20);
            // A child of the camera's top-left corner at local y 4, so drops start 4 units above
            // the view's top edge at any zoom.
            rain.rainDropCreatePosY = Obj("RainCreatePosY", refs.cameraTopLeft, 0, 4f).transform;
            skills.rainDrop = rain;
            skills.songCancas = refs.songCanvas;
            skills.songObject = refs.songObject;
            skills.animalCountUi = refs.animalCountUi;
            refs.skillManager = skills;

            refs.poolManager.interactionTextPool = refs.interactionTextPool;
            refs.eggFishCreater.fishCountUi = refs.fishCountUi;
            refs.mainCamera.touchPanel = refs.touchPanelImage;
            // The handler is named by a string, so renaming DoubleTap or CameraZoomStart on the
            // touch panel must be mirrored here.
            parts.doubleTap.OnTap.AddPersistentListener(refs.touchPanel, "DoubleTap");
            refs.leanCameraZoom.OnZoomStart.AddPersistentListener(refs.touchPanel, "CameraZoomStart");
        }

        /// <summary>The objects whose shop text is a fixed description: the nest, the decorations and the two
        /// special objects (80 raises the animal cap, 81 speeds the create gauge).</summary>
        static O_GameFlow.ExeptObjectDescription[] ExceptDescriptions()
        {
            var list = new List<O_GameFlow.ExeptObjectDescription>();
            void Add(int i, string key) { list.Add(new O_GameFlow.ExeptObjectDescription { objectIndex = i, objectName = "오브젝트이름" + i, objectDescription = key }); }
            Add(35, "둥지설명");
            // Indexes 36..71 inclusive: 36 decorations share one description key.
            for (int i = 36; i <= 71; i++) Add(i, "장식설명");
            Add(80, "오브젝트설명80");
            Add(81, "오브젝트설명81");
            return list.ToArray();
        }

        static O_GameFlow.GemRequireRise[] Rises(int from, int to, int rise)
        {
            // Both ends are inclusive, so there are to - from + 1 entries. A `to` below `from` - 1
            // gives a negative size and throws.
            var list = new O_GameFlow.GemRequireRise[to - from + 1];
            for (int i = from; i <= to; i++) list[i - from] = new O_GameFlow.GemRequireRise { objectIndex = i, riseAmount = rise };
            return list;
        }
    }
}
