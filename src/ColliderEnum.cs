/*
 * Numbers the four compass sides of a collider from 1 to 4.
 */
using UnityEngine;

public class ColliderEnum : MonoBehaviour {

    public enum ColliderType {
        N = 1,
        E = 2,
        S = 3,
        W = 4
    }
}
