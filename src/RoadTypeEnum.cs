/*
 * Declares the six-value RoadType enum inside a MonoBehaviour class.
 */
using UnityEngine;

public class RoadTypeEnum : MonoBehaviour {
    public enum RoadType
    {
        NS, EW, NE, NW, SE, SW
    }
}
