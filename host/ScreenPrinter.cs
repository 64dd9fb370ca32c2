// The host's "show": prints what the screen would show: the scene, the active popups and panels, the text
// of every active label, the shown player's board as a 5x5 grid, the dice, the cars, the turn buttons, and each player's score.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Screen
    {
        /// <summary>
        /// Matched against each object's lowercased name as a substring, so an object named
        /// "SettingsPanel" matches "panel", and any name that contains "pad" matches as well.
        /// </summary>
        static readonly string[] PanelWords = { "popup", "panel", "menu", "warning", "dialog", "tutorial", "slash", "pad", "confirm", "showscores", "newversion" };

        public static void Show()
        {
            Console.WriteLine("scene: " + Engine.LoadedScene);
            // Only objects active in the hierarchy count. Names are deduplicated, so several open
            // objects with the same name print once, in the order Engine.Objects first yields
            // them.
            var shown = Engine.Objects.Where(o => o.activeInHierarchy && PanelWords.Any(w => o.name.ToLowerInvariant().Contains(w)))
                .Select(o => o.name).Distinct();
            Console.WriteLine("open: " + string.Join(", ", shown));
            // PlayingTake stays set after a take stops, as long as its scene is still loaded. An
            // ended take therefore still prints, at its last frame, with "(ended)". Ended is
            // checked before Paused.
            if (AnimatorTimeline.PlayingTake != null)
                Console.WriteLine("timeline: " + AnimatorTimeline.PlayingTake + " at frame " + AnimatorTimeline.Frame + (AnimatorTimeline.Ended ? " (ended)" : AnimatorTimeline.Paused ? " (paused)" : ""));
            foreach (Component c in Engine.ActiveOf(typeof(Component)))
            {
                // A component that is none of the three label kinds gives null, and the next line
                // skips it.
                string text = c is UILabel l ? l.text : c is TextMesh m ? m.text : c is TMPro.TextMeshPro p ? p.text : null;
                // Newlines become " / " so that each label fits on one console line. For example,
                // "Round\n3" prints as "Round / 3".
                if (!string.IsNullOrEmpty(text)) Console.WriteLine("label " + c.name + ": " + text.Replace("\n", " / "));
            }
            // Rows are sorted by world x so they print left to right. Only name labels whose own
            // object is active are joined.
            foreach (GameListPrefab row in Engine.Active<GameListPrefab>().OrderBy(r => r.transform.position.x))
                Console.WriteLine("row: " + string.Join(", ", row.playerNames.Where(n => n.gameObject.activeSelf).Select(n => n.text)) + " | "
                    + row.dateLabel.text + " | " + row.PlayButton.text + (row.CompleteLabel.activeSelf ? " | completed" : ""));
            foreach (Reporter viewer in Engine.Active<Reporter>()) Console.WriteLine("log viewer: " + viewer.draws + " draws");
            // Shields print as one digit each. For example, three shields with only the first two
            // active print "110".
            foreach (PlayerFinalScoreUI r in Engine.Active<PlayerFinalScoreUI>())
                Console.WriteLine("final: " + r.PlayerName.text + " | hotel " + r.HotelScore.text + ", shop " + r.ShopScore.text + ", taxi " + r.TaxiScore.text
                    + ", trees " + r.TreeScore.text + ", total " + r.TotalScore.text + " | shields " + string.Concat(r.ScoreShields.Select(g => g.activeSelf ? "1" : "0")));
            // Ticks print only while the single-player high score is visible. Each tick shows "-"
            // when hidden, "new" while its TweenScale is enabled, and "earned" otherwise.
            if (ScoreUIControl.instance != null && ScoreUIControl.instance.SinglePlayerHighScore.gameObject.activeInHierarchy)
                Console.WriteLine("achievements: " + string.Join(" ", ScoreUIControl.instance.AchievementTicks.Select(t =>
                    !t.activeSelf ? "-" : t.GetComponent<TweenScale>().enabled ? "new" : "earned")));
            // The board prints only in MainBoard and only once tiles exist; the ?. keeps a missing
            // GameController from throwing.
            if (Engine.LoadedScene == "MainBoard" && GameController.instance?.currentTiles != null) Board();
        }

        /// <summary>Each tile as its type's letter, then its road (if any), then * when lit for the roll.</summary>
        static void Board()
        {
            CurrentGameData data = GameController.instance.gameData;
            Console.WriteLine("board of " + GameController.instance.showingPlayer?.playerNick + ":");
            // The tile at each (row, column) is searched for in currentTiles, with both counted
            // from 1. A position with no tile prints "?".
            for (int row = 1; row <= 5; row++)
            {
                var line = new StringBuilder("  ");
                for (int column = 1; column <= 5; column++)
                {
                    Tile t = GameController.instance.currentTiles.FirstOrDefault(x => x.row == row && x.column == column);
                    // For example, an unlit park without a road prints "P", a lit park prints
                    // "P*", and a hotel with a road prints "H:" followed by its road type.
                    string cell = t == null ? "?" : Letter(t.GetTileType()) + (t.currentTileData.road ? ":" + t.currentTileData.roadType : "") + (t.tileActive ? "*" : "");
                    // Padding to eight characters lines up the columns, but a longer cell pushes
                    // the later cells on that line to the right.
                    line.Append(cell.PadRight(8));
                }
                Console.WriteLine(line.ToString().TrimEnd());
            }
            GUIInteractionControl gui = GUIInteractionControl.instance;
            if (DiceControl.instance != null && data?.diceState != null)
            {
                Vector3 blue = DiceControl.instance.blueDie.transform.position;
                // The blue die's spot is the board slot whose x and z both lie within 0.01 of the
                // die; height is ignored. With no match the index is -1 and no spot is printed.
                int spot = gui.BoardBlueDice.FindIndex(b => Math.Abs(b.transform.position.x - blue.x) < 0.01f && Math.Abs(b.transform.position.z - blue.z) < 0.01f);
                Console.WriteLine("dice: blue " + (int)data.diceState.blueDieFace + (spot >= 0 ? " on spot " + (spot + 1) : "") + ", white " + string.Join(" ",
                    data.diceState.WhiteDice.Select(d => (int)d.face + (d.taken ? "(taken by " + d.owner + ")" : ""))));
                // Rows are numbered from 1, each followed by the faces of the dice placed in it.
                Console.WriteLine("dice in rows: " + string.Join(" ", gui.BoardWhiteDice.Select((row, i) => (i + 1) + ":" + string.Join(",", row.DiceInPlace.Select(d => (int)d.currentDiceSide)))));
            }
            // Each car by the tile of its road, marked "(driving)" until it reaches its lane's end.
            Console.WriteLine("cars: " + string.Join(" ", Engine.Active<CarControl>().Where(c => c.parentRoadControl != null).Select(c =>
            {
                Transform[] lane = c.parentRoadControl.RightRoad?.pts;
                // A car whose road has no right lane, or an empty one, never counts as at the end,
                // so it prints "(driving)".
                bool atEnd = lane != null && lane.Length > 0 && Vector3.Distance(c.transform.position, lane[lane.Length - 1].position) < 0.01f;
                return c.parentRoadControl.tile.row + "," + c.parentRoadControl.tile.column + (atEnd ? "" : "(driving)");
            }).OrderBy(x => x)));
            // The view, and each tree as it looks: X when blackened (3D) or crossed (2D), o when green.
            bool view3d = DCSettings.instance.ViewMode3d;
            Console.WriteLine("view: " + (view3d ? "3D" : "2D") + ", trees: " + string.Join(" ", gui.trees.Select(t =>
                (view3d ? t.Tree3d.renderer.materials[0].color == Color.black : t.Cross.activeSelf) ? "X" : "o")));
            Console.WriteLine("buttons: " + string.Join(" ", new[] { gui.endTurnButton, gui.EndTurnHighlight, gui.ResetTurnButton, gui.unZoomButton }
                .Concat(BoardController.instance.ShowSixesButtons).Where(b => b != null && b.activeInHierarchy).Select(b => b.name)));
            // With no ScoreBlueDice the loop stops at once. Otherwise player i uses tray i of both
            // the blue and the white lists.
            for (int i = 0; i < data.players.Count && gui.ScoreBlueDice != null; i++)
            {
                // Icons are numbered from 1 by their position in the tray. A tray with no active
                // icon prints nothing.
                var icons = gui.ScoreBlueDice[i].Select((o, f) => o.activeSelf ? "blue " + (f + 1) : null)
                    .Concat(gui.ScoreWhiteDice[i].Select((o, f) => o.activeSelf ? "white " + (f + 1) : null)).Where(x => x != null);
                if (icons.Any()) Console.WriteLine("tray " + (i + 1) + ": " + string.Join(", ", icons));
            }
            foreach (PlayerInfo p in data.players)
            {
                ScoreBoard s = p.playerBoard.scoreBoard;
                Console.WriteLine("score " + p.playerNick + ": " + s.TotalScore + " (hotel " + s.hotelScore + ", shop " + s.shopScore
                    + ", taxi " + s.TaxiScore + ", trees lost " + p.playerBoard.treeData.Count(t => t.marked) + ")");
            }
        }

        /// <summary>
        /// Tile types without a case here, such as none, print "-".
        /// </summary>
        static string Letter(Tile.TileType type)
        {
            switch (type)
            {
                case Tile.TileType.hotel: return "H";
                case Tile.TileType.shop: return "S";
                case Tile.TileType.taxi: return "T";
                case Tile.TileType.park: return "P";
                case Tile.TileType.centerPark: return "C";
                default: return "-";
            }
        }
    }
}
