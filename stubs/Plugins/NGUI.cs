// Stand-in for the NGUI and TextMesh Pro plug-ins: widgets as holders of their text, colour, sprite and
// flip; TweenPosition moves to its end over its duration and then calls its finished callbacks.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
}

public class UIPanel : MonoBehaviour { }

public class UIWidget : MonoBehaviour { public Color color = Color.white; }

public class UILabel : UIWidget { public string text = ""; }

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    public Flip flip;
}

public class UISprite : UIBasicSprite { public string spriteName = ""; }

public class UITexture : UIBasicSprite { public Texture mainTexture; }

public class UIButton : MonoBehaviour { }

public class TweenScale : MonoBehaviour { }

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    readonly List<EventDelegate.Callback> finished = new List<EventDelegate.Callback>();
    float elapsed = -1f;
    bool forward;

    public void AddOnFinished(EventDelegate.Callback callback) { finished.Add(callback); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    void Play(bool forward)
    {
        this.forward = forward;
        elapsed = 0f;
        enabled = true;
    }

    void Update()
    {
        if (elapsed < 0f) return;
        elapsed += Time.deltaTime;
        if (elapsed < duration) return;
        elapsed = -1f;
        transform.localPosition = forward ? to : from;
        foreach (EventDelegate.Callback callback in finished.ToArray()) callback();
    }
}

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour { public string text = ""; }
}

// Namespaces the game names in using directives; a namespace of another assembly is seen only through a type in it.
namespace JsonFx.Json { public static class NamespaceMarker { } }
namespace JSONMessage { public static class NamespaceMarker { } }
