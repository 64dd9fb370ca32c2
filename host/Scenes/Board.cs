// Scenes "Loading", "Help" and "MainBoard" (to be built).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Loading() { }
        static void Help() { }
        static void MainBoard() { }
    }
}
