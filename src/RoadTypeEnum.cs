using UnityEngine;

public class RoadTypeEnum : MonoBehaviour {
	public RoadTypeEnum ()
    {

    }

    /// <summary>
    /// Road directions as compass pairs: straight north-south or east-west, or a bend between two
    /// sides.
    /// </summary>
    public enum RoadType
    {
        NS, EW, NE, NW, SE, SW
    }
}
