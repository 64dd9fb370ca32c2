using UnityEngine;

/// <summary>
/// One of the seven trees of a player's board; marked once the tree is lost.
/// </summary>
public class TreeData {
	public bool marked { get; set; }
}
