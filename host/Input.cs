// The host's touch input: taps on named objects and board tiles, and finger strokes across the zoomed
// tile, raised as EasyTouch's events with world coordinates as screen points.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Input
    {
        public static void Tap(GameObject target)
        {
            Vector3 p = target.transform.position;
            EasyTouch.RaiseSimpleTap(new Gesture { pickObject = target, position = new Vector2(p.x, p.z) });
        }

        public static Tile Tile(int row, int column)
        {
            return GameController.instance.currentTiles.FirstOrDefault(t => t.row == row && t.column == column)
                ?? throw new ArgumentException("no tile at row " + row + ", column " + column);
        }

        /// <summary>A stroke on the zoomed tile from one edge (N, E, S or W) to another: drag start, drag, drag end.</summary>
        public static void Draw(string from, string to)
        {
            Tile tile = GameController.instance.selectedTile ?? throw new InvalidOperationException("no tile is zoomed");
            Transform colliders = tile.tileColliders.transform;
            GameObject start = Edge(colliders, from), end = Edge(colliders, to);
            Vector3 a = start.transform.position, b = end.transform.position, c = tile.transform.position;
            EasyTouch.RaiseDragStart(At(start, a));
            for (int i = 1; i <= 10; i++)
            {
                Vector3 p = i <= 5 ? Vector3.Lerp(a, c, i / 5f) : Vector3.Lerp(c, b, (i - 5) / 5f);
                EasyTouch.RaiseDrag(At(null, p));
            }
            EasyTouch.RaiseDragEnd(At(end, b));
        }

        static GameObject Edge(Transform colliders, string side)
        {
            var type = (ColliderEnum.ColliderType)Enum.Parse(typeof(ColliderEnum.ColliderType), side);
            foreach (Transform child in colliders)
            {
                TileCollider edge = child.GetComponent<TileCollider>();
                if (edge != null && edge.type == type) return child.gameObject;
            }
            throw new ArgumentException("no edge " + side);
        }

        static Gesture At(GameObject pick, Vector3 world)
        {
            return new Gesture { pickObject = pick, position = new Vector2(world.x, world.z) };
        }
    }
}
