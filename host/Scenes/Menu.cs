// Scene "MainMenu": MainMenuControl with every object its fields name, the saved-games list's pool and
// row prefab, the friend list's pool, and the menu's timeline (30 frames a second) whose events call
// into the menu.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void MainMenu()
        {
            MainMenuControl menu = Build.Add<MainMenuControl>("MainMenu");
            // Depth 0 leaves the menu's fields of game-script types empty instead of building
            // them; MatchToDelete keeps whatever the menu sets.
            Build.Fill(menu, null, 0, "MatchToDelete");
            // Reuses the label's UIButton if it has one, otherwise adds one, so the label can be
            // tapped.
            Build.Get<UIButton>(menu.MatchesLabel.gameObject);
            Build.Hide(menu.newsPanel, menu.ConfirmMatchDelete, menu.NewVersion, menu.FriendList, menu.backButton);
            Build.Under(menu.newsPanel, menu.news.gameObject);
            // The five add-player labels read "+" and start hidden.
            foreach (TextMesh add in new[] { menu.AddPlayer2, menu.AddPlayer3, menu.AddPlayer4, menu.AddPlayer5, menu.AddPlayer6 })
            {
                add.text = "+";
                add.gameObject.SetActive(false);
            }

            // The saved-game row is built inactive like a prefab, with 6 player slots, names and
            // profile pictures.
            GameListPrefab row = Build.Add<GameListPrefab>("GameListPrefab", null, false);
            Build.Fill(row, new Dictionary<string, int> { { "players", 6 }, { "playerNames", 6 }, { "ProfilePics", 6 } });
            Build.Under(row.gameObject, row.PlayButton.gameObject, row.DeleteButton);
            menu.gamePrefab = row.transform;
            menu.friendInvitePrefab = Build.Obj("FriendInvitePrefab", null, false).transform;
            // Each pool sits under the list it fills.
            Build.Pool("GameListPool", "GameListPrefab", menu.runningGamesList.transform);
            Build.Pool("FriendListPool", "FriendListPool", menu.FriendList.transform);

            // Timeline frames run at 30 a second, so the intro's events fire at about 1.33 s and
            // 3.33 s; they reach the menu through MainMenuControl.instance when they fire.
            AnimatorTimeline.AddTake("intro", 30, 110, (40, () => MainMenuControl.instance.StopOnLogo()), (100, () => MainMenuControl.instance.StopOnMainMenu()));
            AnimatorTimeline.AddTake("MultiplayerOptions", 30, 70, (60, () => MainMenuControl.instance.StopOnMultiPlayerMenu()));
            AnimatorTimeline.AddTake("StartLocalGame", 30, 70, (60, () => MainMenuControl.instance.StopOLocalPlayerMenu()));
        }
    }
}
