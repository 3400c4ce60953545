// Part of the start: the build settings. Unity opens build index 0 first; O_Load opens the game scene by
// name and ClickRestart reloads it by build index 2.
using UnityEngine;

namespace GameHost
{
    public static class Scenes
    {
        public const string Intro = "Intro", Loading = "Loading", InGame = "InGame";

        public static void Register()
        {
            EngineHost.RegisterScene(Intro, IntroScene.Build);
            EngineHost.RegisterScene(Loading, () => { });
            EngineHost.RegisterScene(InGame, GameScene.Build);
        }
    }
}
