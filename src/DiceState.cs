/*
 * Roll state: a rolled flag, the blue die face, a number and the white dice.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiceState {
    public bool rolled { get; set; }

    public DiceEnum.DiceSide blueDieFace { get; set; }

    public int DiceNumber { get; set; }

    public List<DiceInfo> WhiteDice { get; set; }

}
