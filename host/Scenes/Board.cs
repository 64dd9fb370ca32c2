// Scenes "Loading", "Help" and "MainBoard": the loading screen with its turning wheels, the help page, and
// the board with its managers, camera, dice, pools and six buttons (interface in BoardGui.cs, tile prefabs
// in Tiles.cs).
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Scene "Loading": Loading with its four wheels, and the timeline's looping take "TaxiAnim" (no events).</summary>
        static void Loading()
        {
            Build.Fill(Build.Add<global::Loading>("Loading"));
            AnimatorTimeline.AddTake("TaxiAnim", 30f, 90);
        }

        /// <summary>Scene "Help": the help page and its camera.</summary>
        static void Help()
        {
            Build.Fill(Build.Add<HelpScene>("HelpScene"));
        }

        /// <summary>
        /// Scene "MainBoard", made in the order the scripts need: the interface first (TutorialControl before
        /// GUIInteractionControl, whose Awake reads it), the camera before LoadGameData (whose Start sets the
        /// view through the camera's blender, made in the camera's Start), LoadGameData last.
        /// </summary>
        static void MainBoard()
        {
            GUIInteractionControl gui = BoardGui.Interface();
            BoardGui.ScoreUI(gui);
            SmogControl smog = BoardParts.Smog();
            Camera camera = BoardParts.MainCamera(smog.gameObject);
            gui.mainCam = camera;
            BoardParts.Dice();
            BoardParts.Board();

            SplineControl spline = Build.Fill(Build.Add<SplineControl>("SplineControl"));
            spline.layerMask = 1 << 15;
            Build.Add<Pause>("Pause");
            Build.Add<TurnControl>("TurnControl");
            Build.Add<ScoreControl>("ScoreControl");
            Build.Add<TileInteractionControl>("TileInteractionControl");
            Build.Add<ParkControl>("ParkControl");
            Build.Fill(Build.Add<ButtonControl>("ButtonControl"));
            Build.Fill(Build.Add<SixTreeButton>("SixTreeButton"));
            Build.Add<LoadGameData>("LoadGameData");
        }
    }

    /// <summary>The board's own parts: camera, smog, dice, the board controller with its pools and prefabs.</summary>
    static class BoardParts
    {
        /// <summary>Every public GameObject field of a script: a panel's parts.</summary>
        public static IEnumerable<GameObject> ObjectFields(Component c)
        {
            return c.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject))
                .Select(f => (GameObject)f.GetValue(c)).Where(g => g != null);
        }

        /// <summary>The "Smog" pool and SmogControl on the smog container, with the smog prefab (a particle system).</summary>
        public static SmogControl Smog()
        {
            GameObject container = Build.Obj("Smog");
            container.transform.position = new Vector3(0f, 0.75f, 0f);
            container.AddComponent<SpawnPool>().poolName = "Smog";
            SmogControl smog = container.AddComponent<SmogControl>();
            smog.smogPrefab = Build.Add<ParticleSystem>("SmogPuff", null, false).transform;
            return smog;
        }

        /// <summary>"Main Camera" above the board's centre looking down: Camera, CameraControl, MatrixBlender, its light, the 3D score buildings.</summary>
        public static Camera MainCamera(GameObject smogContainer)
        {
            GameObject go = Build.Obj("Main Camera");
            go.transform.position = new Vector3(10f, 30f, -10f);
            go.transform.eulerAngles = new Vector3(90f, 0f, 0f);
            Camera camera = go.AddComponent<Camera>();
            CameraControl control = go.AddComponent<CameraControl>();
            go.AddComponent<MatrixBlender>();
            control.light = Build.Add<Light>("Light", go.transform);
            control.smogContainer = smogContainer;
            Build.Fill(control);
            return camera;
        }

        /// <summary>DiceControl with the blue die "BlueDie" and a pool of 7 white dice, beside the board.</summary>
        public static DiceControl Dice()
        {
            DiceControl dice = Build.Add<DiceControl>("DiceControl");
            dice.blueDie = Die("BlueDie", dice.transform, new Vector3(-6f, 0.5f, 10f));
            dice.dicePool = Enumerable.Range(1, 7).Select(i => Die("WhiteDie" + i, dice.transform, new Vector3(-6f + 1.5f * i, 0.5f, 10f))).ToList();
            dice.currentDice = new List<Die>();
            dice.OriginalDicePositions = new List<Vector3>();
            return dice;
        }

        static Die Die(string name, Transform parent, Vector3 position)
        {
            Die die = Build.Add<Die>(name, parent);
            die.dieName = name;
            die.transform.position = position;
            return die;
        }

        /// <summary>
        /// BoardController: the tile and car pools, the five tile prefabs, five six buttons (SixButton1 to
        /// SixButton5, one above each column, hidden) and the five columns' six flags off.
        /// </summary>
        public static BoardController Board()
        {
            BoardController board = Build.Add<BoardController>("BoardController");
            board.tilePool = Build.Pool("TilePool", "Tiles", board.transform);
            board.carPool = Build.Pool("CarPool", "Cars", board.transform);
            Transform car = Tiles.Car();
            board.HotelTilePrefab = Tiles.Prefab(Tile.TileType.hotel, car);
            board.ShopTilePrefab = Tiles.Prefab(Tile.TileType.shop, car);
            board.ParkTilePrefab = Tiles.Prefab(Tile.TileType.park, car);
            board.CenterParkTilePrefab = Tiles.Prefab(Tile.TileType.centerPark, car);
            board.TaxiTilePrefab = Tiles.Prefab(Tile.TileType.taxi, car);
            board.ShowSixCol = Enumerable.Repeat(false, 5).ToList();
            board.ShowSixesButtons = Enumerable.Range(1, 5).Select(i =>
            {
                GameObject button = Build.Obj("SixButton" + i, board.transform, false);
                button.AddComponent<TweenScale>();
                button.transform.position = new Vector3(5f * (i - 1), 0f, 5f);
                return button;
            }).ToList();
            return board;
        }
    }
}
