// Stand-in for the Animator timeline plug-in: named takes, each a frame rate and events (calls at given
// frames) that the host's scene defines; Play, PlayFromFrame, Pause and Resume run on the engine clock.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AnimatorTimeline
{
    class Take
    {
        public string scene;
        public float fps;
        public int lastFrame;
        public List<(int frame, Action call)> events = new List<(int, Action)>();
    }

    static readonly Dictionary<string, Take> takes = new Dictionary<string, Take>();
    static Take playing;
    static float frame;
    static bool loop, paused, hooked;

    /// <summary>The take now playing, or null, its frame, and whether it is paused.</summary>
    public static string PlayingTake { get { return shown != null && shown.scene == Engine.LoadedScene ? shownName : null; } }
    static Take shown;
    static string shownName;
    public static int Frame { get { return (int)frame; } }
    public static bool Paused { get { return paused; } }
    public static bool Ended { get { return playing == null; } }

    /// <summary>Defines a take, as the timeline of the scene being built holds it; it plays only in that scene.</summary>
    public static void AddTake(string name, float fps, int lastFrame, params (int frame, Action call)[] events)
    {
        if (!hooked) { hooked = true; Engine.AddFrameHook(Update); }
        takes[name] = new Take { scene = Engine.LoadedScene, fps = fps, lastFrame = lastFrame, events = events.ToList() };
    }

    public static void Play(string take, bool loop) { PlayFromFrame(take, 0, loop); }

    public static void PlayFromFrame(string take, int startFrame, bool loop)
    {
        if (!takes.TryGetValue(take, out playing)) return;
        shown = playing;
        shownName = take;
        frame = startFrame;
        AnimatorTimeline.loop = loop;
        paused = false;
    }

    public static void Pause() { paused = true; }
    public static void Resume() { paused = false; }

    static void Update()
    {
        if (playing == null || paused) return;
        Take take = playing;
        if (take.scene != Engine.LoadedScene) { playing = null; return; }
        float from = frame, to = frame + Time.deltaTime * take.fps;
        frame = to;
        foreach (var e in take.events.Where(e => e.frame > from && e.frame <= to).ToList())
        {
            e.call();
            if (playing != take || paused) return;
        }
        if (frame >= take.lastFrame)
        {
            if (loop) frame = 0;
            else { frame = take.lastFrame; playing = null; }
        }
    }
}
