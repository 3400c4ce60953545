// Part of the start: the world half's prefabs, as the game's prefab assets would hold them: the live
// prefabs (animals O_0_0_N, fish egg, fish, specials, eggs), the placeable objects (P_Object, the nest,
// the fences and their turned copies), coins, gems, follow icons, emotion bubbles, rain drops and the
// effects that switch themselves off by an animation event. They are built under one inactive holder, so
// only the pools' copies of them are ever live.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static GameHost.SceneKit;

namespace GameHost
{
    internal static partial class WorldBuilder
    {
        static int Layer(string name) { return LayerMask.NameToLayer(name); }

        static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0, int order = 0, string art = null)
        {
            SpriteRenderer r = Obj<SpriteRenderer>(name, parent, x, y);
            r.sprite = Art(art ?? name);
            r.sortingOrder = order;
            return r;
        }

        static T Box<T>(GameObject go, float w, float h, bool trigger, float offsetY = 0) where T : BoxCollider2D
        {
            T c = go.AddComponent<T>();
            c.size = new Vector2(w, h);
            c.offset = new Vector2(0, offsetY);
            c.isTrigger = trigger;
            return c;
        }

        // ---- lives ----

        /// <summary>
        /// A live prefab. Root (layer Live, tag Live): the live component, its touch collider (the one the
        /// touch panel picks and merges use), its Rigidbody2D (kinematic; P_Live.TouchDown/TriggerEnterCor
        /// switch it) and O_ControlPosZ. Children: 0 Rigid (O_LiveRigid and the feet collider the ground,
        /// river and object checks use; its trigger messages reach P_Live through the root's body),
        /// 1 Shadow, 2 CoinDropPos, 3 Image (O_FishEgg uses child 3 as its picture), 4 EmotionPivot,
        /// 5 BirthEffectPos. followIcon/emotionBubble stay empty: the pool manager sets them to the icon or
        /// bubble it spawns for the live.
        /// </summary>
        static P_Live LivePrefab(Transform holder, string name, Type type, LiveType liveType, int liveIndex, string art)
        {
            bool swims = liveType == LiveType.FISH;
            GameObject root = Obj(name, holder);
            root.layer = Layer("Live");
            root.tag = "Live";
            var live = (P_Live)root.AddComponent(type);
            var touch = Box<BoxCollider2D>(root, 1.2f, 1.2f, true, 0.3f);
            var body = root.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            var posZ = root.AddComponent<O_ControlPosZ>();

            GameObject rigidGo = Obj("Rigid", root.transform, 0, swims ? 0 : -0.2f);
            var feet = rigidGo.AddComponent<CircleCollider2D>();
            feet.radius = 0.35f;
            feet.isTrigger = true;
            var liveRigid = rigidGo.AddComponent<O_LiveRigid>();
            liveRigid.live = live;
            liveRigid.liveType = swims ? LiveType.FISH : LiveType.ANIMAL;

            SpriteRenderer shadow = Sprite("Shadow", root.transform, 0, -0.3f, -5, "shadow");
            Transform coinDrop = Obj("CoinDropPos", root.transform, 0.8f, 0.2f).transform;
            SpriteRenderer image = Sprite("Image", root.transform, 0, 0.3f, 0, art);
            Transform emotionPivot = Obj("EmotionPivot", root.transform, 0, 1.5f).transform;
            Transform birthPos = Obj("BirthEffectPos", root.transform, 0, 0.3f).transform;

            live.touchColl = touch;
            live.rigidColl = feet;
            live.rigid = body;
            live.liveRigidScript = liveRigid;
            live.spriteRenderer = image;
            live.shadowSprite = shadow;
            live.controlPosZ = posZ;
            live.coinObjectDropPos = coinDrop;
            live.emotionPivot = emotionPivot;
            live.createBirthEffectPos = birthPos;
            live.trans = root.transform;
            live.liveType = liveType;
            live.liveIndex = liveIndex;

            posZ.sprite = new[] { image };
            posZ.trans = new[] { image.transform, shadow.transform };
            posZ.pivotTrans = root.transform;
            posZ.isRiverLive = swims && liveIndex > 0;
            return live;
        }

        static Type AnimalClass(int i)
        {
            Type t = typeof(P_Live).Assembly.GetType("O_0_0_" + i);
            if (t == null) throw new InvalidOperationException("no animal class O_0_0_" + i);
            return t;
        }

        /// <summary>The fish egg: an O_FishEgg live whose DOTweenPath drifts it along the river from where it
        /// spawns and, at the path's end, calls DoFisnish (the inspector wiring), which makes it draggable.</summary>
        static O_FishEgg FishEggPrefab(Transform holder)
        {
            var egg = (O_FishEgg)LivePrefab(holder, "Fish0", typeof(O_FishEgg), LiveType.FISH, 0, "fish 0");
            DOTweenPath path = egg.gameObject.AddComponent<DOTweenPath>();
            path.isRelative = true;
            path.duration = 4f;
            path.easeType = Ease.Linear;
            path.wps = new List<Vector3> { new Vector3(1f, -1f, 0), new Vector3(2.5f, -0.5f, 0), new Vector3(3.5f, -1.5f, 0) };
            path.onComplete.AddPersistentListener(egg, "DoFisnish");
            egg.path = path;
            return egg;
        }

        // ---- placeable objects ----

        /// <summary>
        /// An object prefab. Root (layer Object, tag Object): the object component, the collider the edit
        /// touch picks and lives meet (GetNearAnimal), a kinematic Rigidbody2D, O_ControlPosZ. Children:
        /// 0 RemoveButtonPos (P_Object.Awake reads child 0), 1 Image, 2 Shadow, 3 Rigid (layer ObjectRigid,
        /// not a trigger: walking lives are pushed off it), 4 SetRange (layer SetRangeCollider, trigger,
        /// O_SetRangCollider: RIVER for the river objects 25-34 and 76-79, else BASIC), then the nest's
        /// parts (the Nest-layer collider, the egg picture, the bubbles) or a pond's little fish.
        /// </summary>
        static P_Object ObjectPrefab(Transform holder, string name, int objectIndex, int direction)
        {
            bool river = objectIndex >= 25 && objectIndex <= 34 || objectIndex >= 76 && objectIndex <= 79;
            bool nest = objectIndex == 35;
            bool fence = objectIndex >= 36 && objectIndex <= 39;
            float w = fence ? (direction == 0 ? 2.4f : 1f) : 2f, h = fence ? (direction == 0 ? 1f : 2.4f) : 2f;

            GameObject root = Obj(name, holder);
            root.layer = Layer("Object");
            root.tag = "Object";
            P_Object obj = nest ? root.AddComponent<O_Nest>() : fence ? root.AddComponent<O_Fence>() : root.AddComponent<P_Object>();
            Box<BoxCollider2D>(root, w, h, true, 0.3f);
            root.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var posZ = root.AddComponent<O_ControlPosZ>();

            Obj("RemoveButtonPos", root.transform, 0, h / 2 + 0.8f);
            string art = "object " + objectIndex + (direction > 0 ? " dir " + direction : "");
            SpriteRenderer image = Sprite("Image", root.transform, 0, 0.3f, 0, art);
            SpriteRenderer shadow = Sprite("Shadow", root.transform, 0, -0.4f, -5, "shadow");

            GameObject rigid = Obj("Rigid", root.transform, 0, -0.2f);
            rigid.layer = Layer("ObjectRigid");
            Box<BoxCollider2D>(rigid, w * 0.7f, h * 0.4f, false);

            GameObject setRange = Obj("SetRange", root.transform);
            setRange.layer = Layer("SetRangeCollider");
            var rangeColl = Box<BoxCollider2D>(setRange, w * 0.9f, h * 0.9f, true);
            var range = setRange.AddComponent<O_SetRangCollider>();
            range.setRangeColliderType = river ? SetRangeColliderType.RIVER : SetRangeColliderType.BASIC;
            range.thisObject = obj;
            range.coll = rangeColl;

            var sprites = new List<SpriteRenderer> { image };
            if (nest)
            {
                var o = (O_Nest)obj;
                GameObject nestColl = Obj("NestColl", root.transform, 0, 0.2f);
                nestColl.layer = Layer("Nest");
                nestColl.tag = "Nest";
                Box<BoxCollider2D>(nestColl, 1.6f, 1.2f, true);
                o.eggSprite = Sprite("Egg", root.transform, 0, 0.5f, 0, "egg in nest");
                o.eggSprite.gameObject.SetActive(false);
                o.eggSpriteTrans = o.eggSprite.transform;
                o.bubble = Obj("Bubble", root.transform, 0, 2f);
                o.bubble.AddComponent<SpriteRenderer>().sprite = Art("nest bubble");
                o.waitBubble = Sprite("Wait", o.bubble.transform, 0, 0, 0, "nest wait").gameObject;
                o.finishBubble = Sprite("Finish", o.bubble.transform, 0, 0, 0, "nest finish").gameObject;
                o.waitBubble.SetActive(false);
                o.finishBubble.SetActive(false);
                o.bubble.SetActive(false);
                o.activeEggIndex = -1;
            }
            else if (river && objectIndex <= 34)
            {
                SpriteRenderer fish = Sprite("Fish", root.transform, -0.5f, 0.2f, 0, "little fish");
                fish.gameObject.AddComponent<O_FishInObject>();
                sprites.Add(fish);
            }

            obj.spriteRenderer = sprites.ToArray();
            obj.shadowSprite = new[] { shadow };
            posZ.sprite = new[] { image };
            posZ.trans = new[] { image.transform, shadow.transform };
            posZ.pivotTrans = root.transform;
            posZ.isFloor = river;
            if (fence) ((O_Fence)obj).controlPosZs = new[] { posZ };
            return obj;
        }

        // ---- drops, icons, bubbles, effects, rain ----

        /// <summary>A heart (isHeart) or gem drop: the sprite on the root, the "+N" TextMesh (with its
        /// renderer, whose sorting layer the coin sets) on a child.</summary>
        static O_CoinObject CoinPrefab(Transform holder, string name, bool isHeart)
        {
            SpriteRenderer r = Sprite(name, holder, 0, 0, 10, isHeart ? "heart" : "gem");
            var coin = r.gameObject.AddComponent<O_CoinObject>();
            coin.isHeart = isHeart;
            GameObject text = Obj("Text", r.transform, 0, 0.6f);
            coin.coinText = text.AddComponent<TextMesh>();
            text.AddComponent<Renderer>();
            return coin;
        }

        static O_FollowIcon FollowIconPrefab(Transform holder)
        {
            SpriteRenderer r = Sprite("FollowIcon", holder, 0, 0, 10, "follow icon");
            return r.gameObject.AddComponent<O_FollowIcon>();
        }

        /// <summary>The emotion bubble: the bubble sprite on the root, the emotion sprite on a child, and one
        /// picture per EmotionType value (emotionList is indexed by (int)EmotionType).</summary>
        static O_EmotionBubble EmotionBubblePrefab(Transform holder)
        {
            SpriteRenderer bubbleSprite = Sprite("EmotionBubble", holder, 0, 0, 10, "emotion bubble");
            var bubble = bubbleSprite.gameObject.AddComponent<O_EmotionBubble>();
            bubble.bubbleRenderer = bubbleSprite;
            bubble.emotionRenderer = Sprite("Emotion", bubbleSprite.transform, 0, 0.1f, 11, "emotion");
            string[] names = Enum.GetNames(typeof(EmotionType));
            bubble.emotionList = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                GameObject e = Sprite(names[i], bubble.emotionRenderer.transform, 0, 0, 12, "emotion " + names[i]).gameObject;
                e.SetActive(false);
                bubble.emotionList[i] = e;
            }
            return bubble;
        }

        /// <summary>An effect that plays one clip and switches itself off by the clip's event at its end.</summary>
        static GameObject EffectPrefab(Transform holder, string name, Type control, string finishMethod, float length)
        {
            SpriteRenderer r = Sprite(name, holder, 0, 0, 20, name);
            r.gameObject.AddComponent(control);
            Animation clip = r.gameObject.AddComponent<Animation>();
            clip.clipLength = length;
            clip.events.Add(new AnimationEvent(length, finishMethod));
            return r.gameObject;
        }

        /// <summary>A rain drop: the falling streak (RainSprite) and, when it meets the ground
        /// (onMeetGroundEvent -> DropSpriteActiveControl), the splash (RainDrop) whose clip ends with
        /// RainDropActiveControl.AnimationFinish, which puts the drop back in the pool.</summary>
        static O_Rain RainPrefab(Transform holder)
        {
            GameObject root = Obj("Rain", holder);
            var rain = root.AddComponent<O_Rain>();
            var posZ = root.AddComponent<O_ControlPosZ>();
            rain.rainSprite = Sprite("RainSprite", root.transform, 0, 0, 15, "rain");
            rain.rainSpriteObject = rain.rainSprite.gameObject;
            SpriteRenderer splash = Sprite("RainDrop", root.transform, 0, 0, 15, "rain splash");
            rain.rainDropObject = splash.gameObject;
            splash.gameObject.AddComponent<RainDropActiveControl>();
            Animation clip = splash.gameObject.AddComponent<Animation>();
            clip.clipLength = 0.5f;
            clip.events.Add(new AnimationEvent(0.5f, "AnimationFinish"));
            splash.gameObject.SetActive(false);
            rain.spriteVariation = Art("rain", 3);
            rain.opacityVariationMin = 0.4f;
            rain.opacityVariationMax = 0.9f;
            rain.onMeetGroundEvent = new UnityEngine.Events.UnityEvent();
            rain.onMeetGroundEvent.AddPersistentListener(rain, "DropSpriteActiveControl");
            rain.posZ = posZ;
            posZ.sprite = new[] { rain.rainSprite, splash };
            posZ.trans = new[] { rain.rainSprite.transform, splash.transform };
            posZ.pivotTrans = root.transform;
            posZ.isFloor = true;
            return rain;
        }
    }
}
