// Stand-in for the Vectrosity plug-in (a line renderer): keeps the line's points, width and draw range;
// draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }
    public enum Joins { Fill, Weld, None }
    public enum EndCap { Front, Back, Both, Mirror, None }

    public class VectorLine
    {
        static readonly Dictionary<string, EndCap> endCaps = new Dictionary<string, EndCap>();
        public string name;
        public Vector3[] points;
        public int minDrawIndex, maxDrawIndex, drawEnd, draws;
        public bool smoothWidth;
        public string endCap;
        public float width;

        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            this.points = points;
            this.width = width;
        }

        public static void SetEndCap(string name, EndCap capType, Material material, params Texture2D[] textures) { endCaps[name] = capType; }
        public static void Destroy(ref VectorLine line) { line = null; }
        public void MakeSpline(Vector3[] splinePoints) { points = splinePoints; }
        /// <summary>
        /// The index is ignored and the whole line's width changes, where Vectrosity sets the width
        /// of that one segment only.
        /// </summary>
        public void SetWidth(float lineWidth, int index) { width = lineWidth; }
        public void Draw3D() { draws++; }
    }
}
