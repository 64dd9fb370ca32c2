// Stand-in for the MasterAudio plug-in (a sound device): prints each sound and playlist action as
// "[sound] NAME" and "[music] ...".
using System;
using UnityEngine;

// The plug-in's namespace; a namespace of another assembly is seen only through a type in it.
namespace DarkTonic.MasterAudio { public static class NamespaceMarker { } }

public static class MasterAudio
{
    public static void PlaySound(string sType)
    {
        Console.WriteLine("[sound] " + sType);
    }
}

public class PlaylistController : MonoBehaviour
{
    public string clip;
    public bool muted, paused;

    public void TriggerPlaylistClip(string clipName) { clip = clipName; Console.WriteLine("[music] play " + clipName); }
    public void MutePlaylist() { muted = true; Console.WriteLine("[music] mute"); }
    public void UnmutePlaylist() { muted = false; Console.WriteLine("[music] unmute"); }
    public void PausePlaylist() { paused = true; Console.WriteLine("[music] pause"); }
    public void ResumePlaylist() { paused = false; Console.WriteLine("[music] resume"); }
}
