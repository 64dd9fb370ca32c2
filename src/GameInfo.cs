/*
 * Summary record of one game: type, id and name as strings, the player count, an ended flag, the
 * player and playerType lists, and creation and modification times.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameInfo
{
	public string	gameType { get; set; }
	public string	gameId { get; set; }
	public string	gameName { get; set; }
	public int		numPlayers { get; set; }

	public bool GameEnded { get; set; }

	public List<string>	playerType { get; set; }
	public List<string>	player { get; set; }

	public DateTime	dateCreated { get; set; }
	public DateTime	dateModified { get; set; }
}
