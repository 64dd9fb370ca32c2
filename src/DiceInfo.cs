/*
 * One die: its face, an owner string and whether it is taken.
 */
using UnityEngine;

public class DiceInfo {
    public DiceEnum.DiceSide face { get; set; }
    public string owner { get; set; }
    public bool taken { get; set; }
}
