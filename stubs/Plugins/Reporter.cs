// Stand-in for the Reporter plug-in (the in-game log viewer's drawing): counts the draws it is asked for.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public int draws;
    public void OnGUIDraw() { draws++; }
}
