using UnityEngine;
using DarkTonic.MasterAudio;

public class Tile : MonoBehaviour
{
	//Whether the tile can be selected to draw a road through
	public bool tileActive;
	//Column and row of the grid layout
	public int column;
	public int row;

	public LayerMask layerMask;
	public string state;

	public Transform smog;
	//X for on, Tick for off, Circle for Selected
	public GameObject SelectedTile;

	//Holds all the board square data (when hovering over into a tile)
	public BoardSquare currentTileData;
	public GameObject tileColliders;
	//For showing the road between tiles
	public RoadControl roadControl;

	//Highlight for the tile when selectable
	public GameObject highlight;

	//The graphic representation of the quad
	public GameObject tile;

	/// <summary>
	/// Textures for the three named material states used by ChangeTileMaterial: Normal, Fade and
	/// Zoomed.
	/// </summary>
	public Texture2D tileMainMat;
	public Texture2D tileFadeMat;
	public Texture2D tileZoomedMat;

	//Use to change textures
	private Texture newTexture;
	private bool trigger = false;
	public float BlendSpeed = 1;
	/// <summary>
	/// Blend factor from 0 to 1. When it reaches 1, Update makes newTexture the main texture and
	/// resets the blend to 0.
	/// </summary>
	private float fader = 0;

    //Saves tile type
    public enum TileType
    {
        taxi = 0,
        shop = 1,
        hotel = 2,
        park = 3,
        centerPark = 4,
        none = 5,
    }

    public TileType m_type;

	void Start ()
	{
		DisableColliders();
		SelectedTile.SetActive(false);
		
	}   
	
	void Update ()
	{
		if(trigger)
		{  
			// With BlendSpeed 1 a cross-fade takes about one second; with 2 it takes about half a
			// second.
			fader += Time.deltaTime * BlendSpeed;
			tile.renderer.material.SetFloat("_Blend", fader);
			
			if(fader >= 1)
			{
				trigger = false;
				fader = 0;
				tile.renderer.material.SetTexture("_MainTex", newTexture);
				tile.renderer.material.SetFloat("_Blend", 0);
			}
		}
		
	}
	
	/// <summary>
	/// Puts the target texture in _Texture2 and either fades into it in Update or swaps it in at
	/// once. A second call during a fade changes the target but keeps the current fader value.
	/// </summary>
	public void CrossFadeTo(Texture curTexture, bool anim)
	{
        newTexture = curTexture;
        tile.renderer.material.SetTexture("_Texture2", curTexture);

        if (anim)
        {
            trigger = true;
        }
        else
        {
            tile.renderer.material.SetTexture("_MainTex", newTexture);
            tile.renderer.material.SetFloat("_Blend", 0);
        }
	}
    
	/*Responisbile for setting up the tile when one is highlighed
	 Initialises the tile, if locked, no road, or building but roads
	 Tile is clickable (chosen), roadded or stationed
	 */
    public void SetTileState (BoardSquare tileData)
    {
		//Set highlight to off
		highlight.SetActive(false);

		ResetTileColor ();
		
		//Set als variables into known state
		tileActive = false;
		roadControl.HideAllRoads();

		currentTileData = tileData;
		// Ties the square data to this tile object through its instance ID.
		tileData.tileId = gameObject.GetInstanceID();

		switch (GetTileType()){

			case Tile.TileType.hotel:
				SetupHotel ();
				break;

			case Tile.TileType.taxi:
				SetupTaxi ();
				break;

			case Tile.TileType.shop:
				SetupShop ();
				break;

			case Tile.TileType.park:
				SetupPark ();
				break;

			case Tile.TileType.centerPark:
				SetupCenterPark ();
				break;
		}
    }
	//Just draws the road between tiles, not used for scoring
	public void RoadDrawn(bool score)
	{
		GUIInteractionControl.instance.EndTurnHighlight.SetActive(true);

		// Each building type waits a matching time before the camera returns. cameraIdle is set
		// just under that time, for example 1.79 against 1.8 s for taxis.
		switch (currentTileData.boardSquareType){

		case BoardSquareTypeEnum.BoardSquareType.Hotel:
			GetComponent<HotelTilePrefab>().SetHotelPosition(currentTileData.roadType, true);
			if (!score)
			{
				if (!DCSettings.instance.ViewMode3d)
					StartCoroutine(Pause.instance.RemoveBuildingsAfterSeconds(2.0f));
				Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(1.49f);
				StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(1.5f, false));
			}
			else
			{
				Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(1.49f);
			}
			break;
		case BoardSquareTypeEnum.BoardSquareType.Taxi:
			GetComponent<TaxiTilePrefab>().SetTaxiPositions(currentTileData.roadType, true);
			if (!DCSettings.instance.ViewMode3d)
				StartCoroutine(Pause.instance.RemoveBuildingsAfterSeconds(3.0f));
			Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(1.79f);
			StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(1.8f, false));
			break;
		case BoardSquareTypeEnum.BoardSquareType.Shop:
			GetComponent<ShopTilePrefab>().SetShopPosition(currentTileData.roadType, true);
			if (!score)
			{
				if (!DCSettings.instance.ViewMode3d)
					StartCoroutine(Pause.instance.RemoveBuildingsAfterSeconds(1.0f));
				Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(1.49f);
				StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(1.5f, false));
			}
			else
				Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(1.49f);
			break;
		
		case BoardSquareTypeEnum.BoardSquareType.Park:
			
			if (!DCSettings.instance.ViewMode3d)
				StartCoroutine(Pause.instance.RemoveBuildingsAfterSeconds(0.0f));
			Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(0.49f);
			StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(0.5f, false));
			
			break;
			
		case BoardSquareTypeEnum.BoardSquareType.CenterPark:

			if (!DCSettings.instance.ViewMode3d)
				StartCoroutine(Pause.instance.RemoveBuildingsAfterSeconds(0.0f));
			Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(0.49f);
			StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(0.5f, false));
			break;
		}
	}

	//Saves the road type for drawing
	public void SaveRoad(RoadTypeEnum.RoadType roadType)
	{
		switch (GetTileType ())
		{
		case Tile.TileType.hotel:
			currentTileData.road = true;
			currentTileData.roadType = roadType;
			break;
		case Tile.TileType.taxi:
			currentTileData.road = true;
			currentTileData.roadType = roadType;
			break;
		case Tile.TileType.shop:
			currentTileData.road = true;
			currentTileData.roadType = roadType;
			break;
		case Tile.TileType.park:
			currentTileData.road = true;
			currentTileData.roadType = roadType;
			break;
		case Tile.TileType.centerPark:
			currentTileData.road = true;
			currentTileData.roadType = roadType;
			break;
		}
	}

	/*Process the tile into selected tile, or highlight when grid is dimmed
	 */
	public void ChangeTileMaterial(string type, bool anim)
	{
		if (type == "Zoomed")
        {
			CrossFadeTo(tileZoomedMat, anim);
		}
        else if (type == "Normal")
        {
			CrossFadeTo(tileMainMat, anim);
        }
        else if (type == "Fade")
        {
			CrossFadeTo(tileFadeMat, anim);
        }
	}

	//For zooming in
	public void ChangeTileState(string type, bool anim)
	{
		//Process the tile into selected tile, or highlight when grid is dimmed
		state = type;

		// Buildings are only placed when zooming into a tile that already has a road; zooming out
		// removes them whether or not a road was drawn.
		if (currentTileData.road == true && type == "Zoomed")
		{
			if (GetTileType() == Tile.TileType.hotel)
			{
				GetComponent<HotelTilePrefab>().HotelPrefab.SetActive(true);
				GetComponent<HotelTilePrefab>().SetHotelPosition(currentTileData.roadType, anim);
			}
			
			if (GetTileType() == Tile.TileType.shop)
			{
				GetComponent<ShopTilePrefab>().ShopPrefab.SetActive(true);
				GetComponent<ShopTilePrefab>().SetShopPosition(currentTileData.roadType, anim);
			}
            if (GetTileType() == Tile.TileType.park)
            {
				GetComponent<ParkTilePrefab>().DropHouses(anim);
            }

            if (GetTileType() == Tile.TileType.centerPark)
            {
				GetComponent<CenterParkTilePrefab>().DropHouses(anim);
            }
            if (GetTileType() == Tile.TileType.taxi)
            {
				TaxiTilePrefab taxiPrefab = GetComponent<TaxiTilePrefab>();
				foreach (GameObject taxi in taxiPrefab.TaxiPrefabs)
				{
					taxi.SetActive(true);
				}
					taxiPrefab.SetTaxiPositions(currentTileData.roadType, anim);
            }
		}
		else if (type == "Normal")
		{
			if (GetTileType() == Tile.TileType.hotel)
			{
				GetComponent<HotelTilePrefab>().RemoveHotel();
			}
			if (GetTileType() == Tile.TileType.shop)
			{
				GetComponent<ShopTilePrefab>().RemoveShop();
			}
            if (GetTileType() == Tile.TileType.centerPark)
            {
				GetComponent<CenterParkTilePrefab>().RemoveHouses(anim);
            }

            if (GetTileType() == Tile.TileType.park)
            {
				GetComponent<ParkTilePrefab>().RemoveHouses(anim);
            }

            if (GetTileType() == Tile.TileType.taxi)
            {
				GetComponent<TaxiTilePrefab>().RemoveTaxis();
            }
		}
		// The texture always cross-fades, whatever anim says; anim only controls the building
		// animations.
		ChangeTileMaterial(type, true);

	}

	public void EnableColliders()
	{
		tileColliders.SetActive(true);
	}

	public void DisableColliders()
	{
		tileColliders.SetActive(false);
	}
    
	//Get the type of square
    public TileType GetTileType()
    {
        return m_type;
    }
	
	//Setup the hotel prefab
	private void SetupHotel ()
	{
		//Check it on first setup
		if (currentTileData.road)
		{
		}
	}

	//Setup the taxi prefab
	private void SetupTaxi ()
	{
		//Check it on first setup
		if (currentTileData.road)
		{	
		}
	}

	//Setup the shop prefab
	private void SetupShop ()
	{
		//Check it on first setup
		if (currentTileData.road)
		{
		}
	}
	
	private void SetupPark ()
	{
		//Check it on first setup
		if (currentTileData.road)
		{
			GetComponent<ParkTilePrefab>().SetupHousePositions(currentTileData.roadType);
			GetComponent<ParkTilePrefab>().SetupUsedHouses(currentTileData.parkTile);
		}
	}

	private void SetupCenterPark ()
	{
		//Check it on first setup
		if (currentTileData.road) {
			GetComponent<CenterParkTilePrefab>().SetupHousePositions(currentTileData.roadType);
			GetComponent<CenterParkTilePrefab>().SetupUsedHouses(currentTileData.centerParkTile);
		}
	}

	public void DimTile()
	{
		if (GetTileType() == Tile.TileType.park || GetTileType() == Tile.TileType.centerPark)
		{
			tile.renderer.material.color = Color.gray;
		}

		tileActive = false;
		highlight.SetActive(true);
	}
	
	public void ActivateTile ()
	{
		bool isDiceActive = true;
		
		BoardController.instance.highlightedTiles.Add(this);

        //Check dice to make sure not active
        foreach (Die die in DiceControl.instance.currentDice)
		{
			// Any untaken die showing this tile's row turns off isDiceActive.
			if ((int)die.currentDiceSide == row && die.diceInfo.taken == false)
			{
				isDiceActive = false;
			}
		}

		// Needs at least four column flags. A column value of 0 would index -1 and throw.
		if (BoardController.instance.ShowSixCol != null)
			if (BoardController.instance.ShowSixCol.Count >= 4)
				if (BoardController.instance.ShowSixCol[column - 1] == true)
				{
					// A flagged column forces isDiceActive back on and puts smog on this tile.
					isDiceActive = true;
					SmogControl.instance.CreateSmogAt(this);
				}
			
		tileActive = true;
		highlight.SetActive(false);

		ResetTileColor ();
	}

	public void ResetTileColor()
	{

		if (GetTileType() == Tile.TileType.park || GetTileType() == Tile.TileType.centerPark)
		{
			tile.renderer.material.color = Color.white;
		}
	}
    
	public void ResetTile()
	{
        //Call from zoom out processes

		ResetTileColor ();

		tileActive = false;
		highlight.SetActive(false);
	}
}
