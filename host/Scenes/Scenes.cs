// The scenes the host can load, by name, each built as the scene file held it.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.AddScene("init", Init);
            Engine.AddScene("MainMenu", MainMenu);
            Engine.AddScene("Loading", Loading);
            Engine.AddScene("Help", Help);
            Engine.AddScene("MainBoard", MainBoard);
        }

        /// <summary>
        /// Scene "init": one object with init and the managers that live all game, the playlist and
        /// analytics, the log viewer and GameController's notice popup.
        /// </summary>
        static void Init()
        {
            GameObject root = Build.Obj("init");
            root.AddComponent<init>();
            GameController gc = root.AddComponent<GameController>();
            root.AddComponent<MatchMaker>();
            root.AddComponent<GenerateGameData>();
            root.AddComponent<SaveGameData>();
            DebugSettings debug = root.AddComponent<DebugSettings>();
            debug.dice = new System.Collections.Generic.List<DiceEnum.DiceSide>();
            root.AddComponent<DCSettings>();
            gc.playlist = root.AddComponent<PlaylistController>();
            root.AddComponent<Analytics>();
            gc.newsurl = System.Environment.GetEnvironmentVariable("NEWS_URL") ?? "";
            gc.versionurl = System.Environment.GetEnvironmentVariable("VERSION_URL") ?? "";
            gc.PlayerArray = new System.Collections.Generic.List<string>();
            gc.currentTiles = new System.Collections.Generic.List<Tile>();

            GameObject reporter = Build.Obj("Reporter", root.transform);
            reporter.AddComponent<Reporter>();
            reporter.AddComponent<ReporterGUI>();

            PopUpControl popUp = Build.Add<PopUpControl>("Notice", root.transform);
            popUp.gameObject.AddComponent<TweenPosition>();
            popUp.label = Build.Add<UILabel>("label", popUp.transform);
            gc.popUp = popUp;
        }
    }
}
