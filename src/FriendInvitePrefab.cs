/*
 * Plays the menu sound when this invite entry is clicked, if sound effects are on.
 */
using UnityEngine;

public class FriendInvitePrefab : MonoBehaviour
{
    public UILabel playerName;

    public void Clicked()
    {
        if (GameController.instance.SFXEnabled)
        {
            MasterAudio.PlaySound("menu");
        }
    }
}
