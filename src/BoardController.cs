using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Holds the board's pools and tile prefabs, and lights the tiles that can be built with the dice
/// on the table.
/// </summary>
public class BoardController : MonoBehaviour {

	public static BoardController instance;

	public SpawnPool tilePool;
	public SpawnPool carPool;

	public Transform HotelTilePrefab;
	public Transform ShopTilePrefab;
	public Transform ParkTilePrefab;
	public Transform CenterParkTilePrefab;
	public Transform TaxiTilePrefab;

	public List<Tile> highlightedTiles = new List<Tile>();
	public List<Tile> SixTiles = new List<Tile>();

	//One flag and one button for each of the five columns
	public List<bool> ShowSixCol = new List<bool>();
	public List<GameObject> ShowSixesButtons = new List<GameObject>();

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// A hotel, shop or taxi tile can be built until it has a road; a park until all its houses are
	/// marked.
	/// </summary>
	bool CanBuild (Tile tile)
	{
		BoardSquare square = tile.currentTileData;
		switch (tile.GetTileType()) {
		case Tile.TileType.park:
			return !(square.parkTile.House1 && square.parkTile.House2 && square.parkTile.House3);
		case Tile.TileType.centerPark:
			return !(square.centerParkTile.House1 && square.centerParkTile.House2 && square.centerParkTile.House3 && square.centerParkTile.House4);
		case Tile.TileType.none:
			return false;
		default:
			return !square.road;
		}
	}

	bool RowHasDie (int row)
	{
		foreach (Die die in DiceControl.instance.currentDice) {
			if (!die.diceInfo.taken && die.currentDiceSide != DiceEnum.DiceSide.six && (int)die.currentDiceSide == row)
				return true;
		}
		return false;
	}

	public void HighLightAndActivateTiles (bool sixToggled)
	{
		highlightedTiles.Clear();
		bool six = GameController.instance.CheckForWhite6();
		foreach (Tile tile in GameController.instance.currentTiles) {
			if (CanBuild(tile) && (RowHasDie(tile.row) || (six && ShowSixCol[tile.column - 1])))
				tile.ActivateTile();
			else
				tile.DimTile();
		}
		if (!sixToggled)
			SetSixButtons(six);
	}

	void SetSixButtons (bool show)
	{
		foreach (GameObject button in ShowSixesButtons)
			button.SetActive(show);
	}

	public void HideSixButtons ()
	{
		SetSixButtons(false);
		for (int i = 0; i < ShowSixCol.Count; i++)
			ShowSixCol[i] = false;
	}

	/// <summary>
	/// On zooming to a tile: no tile stays lit and the six buttons go, so no second die can be
	/// chosen; backing out lights them again.
	/// </summary>
	public void DeactivateAllTiles ()
	{
		foreach (Tile tile in GameController.instance.currentTiles)
			tile.ResetTile();
		highlightedTiles.Clear();
		SetSixButtons(false);
	}

	/// <summary>
	/// Using a white six costs the current player's first unmarked tree.
	/// </summary>
	public void SixTaken ()
	{
		ScoreControl.instance.six = true;
		foreach (TreeData tree in GameController.instance.GetCurrentPlayer().playerBoard.treeData) {
			if (!tree.marked) {
				tree.marked = true;
				break;
			}
		}
		HideSixButtons();
	}

	public void CheckForPossibleMovesWithSix ()
	{
		SixTiles = new List<Tile>();
		if (GameController.instance.CheckForWhite6()) {
			foreach (Tile tile in GameController.instance.currentTiles) {
				if (CanBuild(tile))
					SixTiles.Add(tile);
			}
		}
		if (SixTiles.Count > 0)
			SetSixButtons(true);
	}

	public void RemoveBoard ()
	{
		tilePool.DespawnAll();
	}
}
