/*
 * Container for a list of GameInfo records.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrentGames {
    public List<GameInfo> GameInfos { get; set; }
}
