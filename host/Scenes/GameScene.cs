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
        /// <summary>The cross references between the two halves. Each field says which half sets it.</summary>
        public partial class Refs
        {
            // set by the world half (BuildWorld), read by the UI half (LinkUi)
            public Camera camera;                               // tagged MainCamera, O_MainCamera on it
            public O_MainCamera mainCamera;
            public LeanCameraMove leanCameraMove;
            public LeanCameraZoom leanCameraZoom;
            public O_GameFlow gameFlow;
            public O_PoolManager poolManager;
            public O_MainTree homeTree;
            public O_GoldFruitManager goldFruitManager;
            public O_SkillManager skillManager;
            public O_EggFishCreater eggFishCreater;
            public Transform cameraTopLeft, cameraBottomRight;  // the camera's view corners (O_GameFlow's)
            public SpriteRenderer firstTutorialSprite;          // UI_InGameUIManager.firstTutorialSprite
            public Transform tutorialDragPos0;                  // where the tutorial drags the first object to
            public Transform lockIconAim;                       // what the river lock icon points at

            // set by the UI half (BuildUi), read by the world half (LinkWorld)
            public UI_InGameUIManager uiManager;
            public UI_InGameTouchPanel touchPanel;              // LeanFingerTap (2 taps) -> DoubleTap, zoom start -> CameraZoomStart
            public Image touchPanelImage;                       // O_MainCamera.touchPanel
            public UI_InGameUILiveCount animalCountUi, fishCountUi;
            public UI_InGameCreateButton createButton;
            public Canvas songCanvas;                           // O_SkillManager.songCancas
            public GameObject songObject;                       // O_SkillManager.songObject (holds O_Song)
            public O_Song song;                                 // its skillManager is set by the UI half
            public Canvas sunshineCanvas;
            public EZObjectPools.EZObjectPool interactionTextPool; // under the UI canvas; O_PoolManager.interactionTextPool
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
