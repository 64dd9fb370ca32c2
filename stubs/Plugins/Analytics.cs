// Stand-in for the Google Universal Analytics plug-in (an online service): prints each hit as
// "[analytics] ..." while analytics is enabled, and sends nothing anywhere.
using System;
using UnityEngine;

public class Analytics : MonoBehaviour
{
    public static Analytics Instance;
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();

    void Awake() { Instance = this; }
}

public class GoogleUniversalAnalytics
{
    public enum HitType { Event, Appview }

    public bool analyticsDisabled;
    public int sent;
    string hit;

    public void beginHit(HitType type) { hit = type.ToString().ToLowerInvariant(); }
    public void addEventCategory(string category) { hit += " category=" + category; }
    public void addEventAction(string action) { hit += " action=" + action; }
    public void addEventLabel(string label) { hit += " label=" + label; }
    public void addEventValue(int value) { hit += " value=" + value; }
    public void sendHit() { Send(hit); }
    public void sendAppScreenHit(string screenName) { Send("screen " + screenName); }

    void Send(string text)
    {
        if (analyticsDisabled) return;
        sent++;
        Console.WriteLine("[analytics] " + text);
    }
}
