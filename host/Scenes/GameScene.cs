// Part of the start: the game scene (build index 2) as its scene file would hold it. The scene is built
// in two halves, the world (GameScene.World.cs) and the UI (GameScene.Ui.cs); Refs carries what one half
// links to in the other, as the scene file's cross references would.
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class GameScene
    {
        public class Refs
        {
            // world half
            public Camera camera;
            public O_MainCamera mainCamera;
            public LeanCameraMove leanCameraMove;
            public LeanCameraZoom leanCameraZoom;
            public O_GameFlow gameFlow;
            public O_PoolManager poolManager;
            public O_MainTree homeTree;
            public O_GoldFruitManager goldFruitManager;
            public O_SkillManager skillManager;
            public O_EggFishCreater eggFishCreater;
            public Transform cameraTopLeft, cameraBottomRight;
            public SpriteRenderer firstTutorialSprite;

            // UI half
            public UI_InGameUIManager uiManager;
            public UI_InGameTouchPanel touchPanel;
            public Image touchPanelImage;
            public UI_InGameUILiveCount animalCountUi, fishCountUi;
            public UI_InGameCreateButton createButton;
            public Canvas songCanvas;
            public GameObject songObject;
            public Canvas sunshineCanvas;
        }

        public static Refs Last { get; private set; }

        public static void Build()
        {
            var refs = new Refs();
            BuildWorld(refs);
            BuildUi(refs);
            LinkWorld(refs);
            LinkUi(refs);
            Last = refs;
        }

        static partial void BuildWorld(Refs refs);
        static partial void BuildUi(Refs refs);
        static partial void LinkWorld(Refs refs);
        static partial void LinkUi(Refs refs);
    }
}
