// Part of the start: the game scene (build index 2) as its scene file would hold it.
namespace GameHost
{
    public static partial class GameScene
    {
        public static void Build()
        {
        }
    }
}
