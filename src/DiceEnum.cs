/*
 * Names the six die faces, each valued at its own pip count.
 */
using UnityEngine;

public class DiceEnum : MonoBehaviour {

    public enum DiceSide
    {
        one = 1,
        two = 2,
        three = 3,
        four = 4,
        five = 5,
        six = 6
    }
    
}
