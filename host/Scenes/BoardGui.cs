// The board scene's interface: TutorialControl and GUIInteractionControl on the "GUI" object (the score
// tray, the popups and panels, the dice spots and trees beside the board), and ScoreUIControl's score marks.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    static class BoardGui
    {
        /// <summary>
        /// TutorialControl (its panels hidden), then GUIInteractionControl: 6 player and score labels, 7 tree
        /// crosses, 4 shields and 6 white and 6 blue tray dice for each of 6 players, 6 profile pictures, 6 final
        /// score rows and the single-player row (4 shields each), 6 blue-dice spots, 6 white-dice positioners
        /// (7 spots each), 7 trees. Popups start hidden; labels sit in their popups, the player parts in the tray.
        /// </summary>
        public static GUIInteractionControl Interface()
        {
            GameObject root = Build.Obj("GUI");
            TutorialControl tutorial = Build.Fill(root.AddComponent<TutorialControl>());
            Build.Hide(BoardParts.ObjectFields(tutorial));
            foreach (GameObject panel in BoardParts.ObjectFields(tutorial).Where(g => !g.name.ToLowerInvariant().Contains("tutorial")))
                panel.name += "Tutorial";

            GUIInteractionControl gui = root.AddComponent<GUIInteractionControl>();
            var sizes = new Dictionary<string, int>
            {
                ["PlayerLabels"] = 6, ["ScoreLabels"] = 6, ["ProfilePics"] = 6, ["ScoreRows"] = 6,
                ["BoardBlueDice"] = 6, ["BoardWhiteDice"] = 6, ["trees"] = 7,
            };
            for (int p = 1; p <= 6; p++)
            {
                sizes["Player" + p + "TreeCrosses"] = 7;
                sizes["ScoreShieldsPlayer" + p] = 4;
                sizes["ScoreWhiteDicePlayer" + p] = 6;
                sizes["ScoreBlueDicePlayer" + p] = 6;
            }
            Build.Fill(gui, sizes, 2, "mainCam");
            gui.ScoreTrayButton.AddComponent<UISprite>();

            var rowShields = new Dictionary<string, int> { ["ScoreShields"] = 4 };
            foreach (PlayerFinalScoreUI row in gui.ScoreRows.Append(gui.SinglePlayerScoreUI)) Build.Fill(row, rowShields);
            Build.Under(gui.finalScorePopup, gui.ScoreRows);
            Build.Under(gui.finalScorePopupSinglePlayer, gui.SinglePlayerScoreUI.gameObject);
            Build.Under(gui.playerTurnPopUp, gui.playerTurnPopUpCurrentTurnLabel.gameObject, gui.PopUpCloseButton.gameObject);
            Build.Under(gui.infoPopup, gui.infoPopupLabel.gameObject);
            Build.Under(gui.LastRoundWarning, gui.LastRoundWarningReason.gameObject);
            Build.Under(gui.settingsMenu, gui.MusicButtonSlash, gui.SFXButtonSlash, gui.settingsQuitLabel);

            var trayParts = new List<Component>(gui.PlayerLabels.Concat<Component>(gui.ScoreLabels).Concat(gui.ProfilePics));
            for (int p = 1; p <= 6; p++)
                foreach (string list in new[] { "Player" + p + "TreeCrosses", "ScoreShieldsPlayer" + p, "ScoreWhiteDicePlayer" + p, "ScoreBlueDicePlayer" + p })
                    trayParts.AddRange(((List<GameObject>)typeof(GUIInteractionControl).GetField(list).GetValue(gui)).Select(g => g.transform));
            trayParts.Add(gui.playerHighlight.transform);
            trayParts.Add(gui.ScoreTrayButton.transform);
            Build.Under(gui.ScoreTray, trayParts);
            for (int i = 0; i < 6; i++) gui.PlayerLabels[i].transform.localPosition = new Vector3(0f, -40f * i, 0f);

            for (int i = 0; i < 6; i++)
            {
                gui.BoardBlueDice[i].transform.position = new Vector3(-6f, 0f, -4f * i);
                DicePositioner whites = Build.Fill(gui.BoardWhiteDice[i], new Dictionary<string, int> { ["diceSpots"] = 7 });
                whites.transform.position = new Vector3(25f, 0f, -5f * i);
                for (int j = 0; j < 7; j++) whites.diceSpots[j].localPosition = new Vector3(1.5f * j, 0f, 0f);
            }
            for (int i = 0; i < 7; i++) gui.trees[i].transform.position = new Vector3(3f * i, 0f, 6f);

            Build.Hide(gui.playerTurnPopUp, gui.LastRoundWarning, gui.ConfirmForfeitDialog, gui.finalScorePopup,
                gui.finalScorePopupSinglePlayer, gui.infoPopup, gui.NoPossibleMovesPopup, gui.settingsMenu, gui.treeWarning,
                gui.treeWarningSixes, gui.ShowScoresButton, gui.ShowScoresButtonSinglePlayer, gui.EndTurnHighlight,
                gui.unZoomButton, gui.ResetTurnButton);
            return gui;
        }

        /// <summary>
        /// ScoreUIControl: 6 hotel and 10 shop marks (each a ScoreCrossControl with its particles), 4 first-shop
        /// marks and crosses, 4 shields, the taxi multiplier and effect, the firework, and the single-player
        /// high score and 5 achievement ticks (with TweenScale) in the single-player final panel. Marks start hidden.
        /// </summary>
        public static ScoreUIControl ScoreUI(GUIInteractionControl gui)
        {
            ScoreUIControl score = Build.Add<ScoreUIControl>("ScoreUI");
            Build.Fill(score, new Dictionary<string, int>
            {
                ["hotelScores"] = 6, ["shopScores"] = 10, ["shopFirstScores"] = 4, ["shopFirstScoresCrosses"] = 4,
                ["Shields"] = 4, ["AchievementTicks"] = 5,
            });
            foreach (GameObject mark in score.hotelScores.Concat(score.shopScores))
            {
                ScoreCrossControl cross = Build.Fill(mark.AddComponent<ScoreCrossControl>());
                Build.Hide(mark, cross.particles);
            }
            foreach (GameObject tick in score.AchievementTicks) tick.AddComponent<TweenScale>();
            Build.Hide(score.shopFirstScores.Concat(score.shopFirstScoresCrosses).Concat(score.AchievementTicks)
                .Concat(score.Shields.Select(s => s.gameObject)).Append(score.TaxiScoreEffect));
            Build.Under(gui.finalScorePopupSinglePlayer, score.AchievementTicks.Append(score.SinglePlayerHighScore.gameObject).ToArray());
            return score;
        }
    }
}
