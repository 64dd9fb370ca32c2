// Stand-in for the EasyTouch plug-in: the static touch events the game subscribes to. The host raises
// them for its tap and draw commands; there is no touch screen.
using UnityEngine;

public class Gesture
{
    public GameObject pickObject;
    public Vector2 position;
}

public static class EasyTouch
{
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);

    public static event SimpleTapHandler On_SimpleTap;
    public static event DragHandler On_Drag;
    public static event DragStartHandler On_DragStart;
    public static event DragEndHandler On_DragEnd;

    /// <summary>Fingers on the screen, as the host sets them.</summary>
    public static int touchCount;
    public static float stationaryTolerance = 25f;

    public static int GetTouchCount() { return touchCount; }
    public static void SetStationnaryTolerance(float tolerance) { stationaryTolerance = tolerance; }

    public static void RaiseSimpleTap(Gesture g) { On_SimpleTap?.Invoke(g); }
    public static void RaiseDragStart(Gesture g) { On_DragStart?.Invoke(g); }
    public static void RaiseDrag(Gesture g) { On_Drag?.Invoke(g); }
    public static void RaiseDragEnd(Gesture g) { On_DragEnd?.Invoke(g); }
}
