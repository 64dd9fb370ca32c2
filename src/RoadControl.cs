/*
 * Shows the right road mesh on a board tile, links it to neighbouring road tiles, starts cars on
 * it and reports the drawn road for scoring. RoadDrawn turns the player's start and end edges into
 * a road type and saves it on the parent Tile. CheckRoadConnectionByRoadType then casts a ray down
 * past each open end to set Connection1 and Connection2. It picks one of four variants of that
 * road (both ends joined, one capped end, both capped) and takes car paths from it. GetRoadLength
 * runs the same kind of probe recursively along the whole chain, and RoadDrawn passes the result
 * to ScoreControl and the tutorials.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadControl : MonoBehaviour
{
		/// <summary>
		/// Each of the six road types has four variants: joined at both ends, capped at one named
		/// end, or capped at both ends (_2_cap). Only one of the 24 is meant to be active at a
		/// time.
		/// </summary>
		public GameObject Road_NE;
		public GameObject Road_NE_E_cap;
		public GameObject Road_NE_N_cap;
		public GameObject Road_NE_2_cap;
	
		public GameObject Road_NW;	
		public GameObject Road_NW_W_cap;
		public GameObject Road_NW_N_cap;
		public GameObject Road_NW_2_cap;
	
		public GameObject Road_SE;	
		public GameObject Road_SE_E_cap;
		public GameObject Road_SE_S_cap;
		public GameObject Road_SE_2_cap;
	
		public GameObject Road_SW;	
		public GameObject Road_SW_W_cap;
		public GameObject Road_SW_S_cap;
		public GameObject Road_SW_2_cap;
	
		public GameObject Road_NS;	
		public GameObject Road_NS_N_cap;
		public GameObject Road_NS_S_cap;
		public GameObject Road_NS_2_cap;
	
		public GameObject Road_EW;	
		public GameObject Road_EW_E_cap;
		public GameObject Road_EW_W_cap;
		public GameObject Road_EW_2_cap;
		
		/// <summary>
		/// Connection1 is the end named by the road type's second letter and Connection2 the end
		/// named by its first letter. For NE, Connection1 is the E side and Connection2 the N side.
		/// Each flag is true only while a neighbouring road faces back at that end, and the
		/// matching Tile field holds that neighbour.
		/// </summary>
		public bool Connection1;
		public bool Connection2;
	    public Tile Connection1Tile;
		public Tile Connection2Tile;
		
		public Transform carPrefab;
		public GameObject Road;
		/// <summary>
		/// Both paths come from the children of the active Road variant. RightRoad is child 0 and
		/// LeftRoad is child 1 when present. Cars follow RightRoad.
		/// </summary>
		public LeanTweenPath RightRoad;
		public LeanTweenPath LeftRoad;
		public ParticleSystem ScoreCurve;
		public ParticleSystem ScoreStraight;

        public Transform car;
		public List<Transform> CarsOnTile;
		/// <summary>
		/// Holds every tile collider position the recursive probe hits, for the editor gizmos only.
		/// </summary>
		private List<Vector3> hitPoints = new List<Vector3>();
	
		/// <summary>
		/// The tile data of every road reached from this tile by GetRoadLength. Membership also
		/// stops the recursive walk from visiting a tile twice.
		/// </summary>
		public List<BoardSquare> connectedRoads = new List<BoardSquare>();

		public RoadControl roadEnd;
    	/// <summary>
    	/// The controls already visited by the road-end walk, so that a closed loop of roads ends
    	/// the walk.
    	/// </summary>
    	public List<RoadControl> RoadEndsChecked;

		public Tile tile;
		
		/// <summary>
		/// Both score particle effects start hidden, and the owning Tile is found up the hierarchy
		/// because this control sits on a child object.
		/// </summary>
		void Awake () {
		ScoreCurve.gameObject.SetActive(false);
		ScoreStraight.gameObject.SetActive(false);
		tile = transform.GetComponentInParent<Tile>();
	}

	/// <summary>
	/// Handles a finished drag between two edge colliders of this tile. It clears the score flags
	/// before anything else so that the later check starts fresh.
	/// </summary>
	public void RoadDrawn (TileCollider startPoint, TileCollider endPoint){

	    if (GameController.instance.SFXEnabled) {
                    MasterAudio.PlaySound("honks");
                }

				ScoreControl.instance.scored = false;
				ScoreControl.instance.scoredFirst = false;
			
		DebugSettings.DebugLog ("Drawing Road");

		// The twelve branches make the edge order irrelevant: N→E and E→N both save NE. A pair
		// outside these twelve, such as N→N, saves nothing, and the steps below then run on
		// whatever road the tile already holds.
		if (startPoint.type == ColliderEnum.ColliderType.N && endPoint.type == ColliderEnum.ColliderType.E) 
			{		
				tile.SaveRoad(RoadTypeEnum.RoadType.NE);
			}
			else if (startPoint.type == ColliderEnum.ColliderType.N && endPoint.type == ColliderEnum.ColliderType.W) 
			{		
				tile.SaveRoad(RoadTypeEnum.RoadType.NW);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.S && endPoint.type == ColliderEnum.ColliderType.W) 
			{
				tile.SaveRoad(RoadTypeEnum.RoadType.SW);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.S && endPoint.type == ColliderEnum.ColliderType.E) 
			{
				tile.SaveRoad(RoadTypeEnum.RoadType.SE);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.N && endPoint.type == ColliderEnum.ColliderType.S) 
			{
				tile.SaveRoad(RoadTypeEnum.RoadType.NS);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.E && endPoint.type == ColliderEnum.ColliderType.W) 
			{		
				tile.SaveRoad(RoadTypeEnum.RoadType.EW);
				}
		
			//Opposite
			else if (startPoint.type == ColliderEnum.ColliderType.E && endPoint.type == ColliderEnum.ColliderType.N) 
			{		
				tile.SaveRoad(RoadTypeEnum.RoadType.NE);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.W && endPoint.type == ColliderEnum.ColliderType.N) 
			{		
				tile.SaveRoad(RoadTypeEnum.RoadType.NW);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.W && endPoint.type == ColliderEnum.ColliderType.S) 
			{
				tile.SaveRoad(RoadTypeEnum.RoadType.SW);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.E && endPoint.type == ColliderEnum.ColliderType.S) 
			{
				tile.SaveRoad(RoadTypeEnum.RoadType.SE);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.S && endPoint.type == ColliderEnum.ColliderType.N) 
			{
				tile.SaveRoad(RoadTypeEnum.RoadType.NS);
				}
			else if (startPoint.type == ColliderEnum.ColliderType.W && endPoint.type == ColliderEnum.ColliderType.E) 
			{		
				tile.SaveRoad(RoadTypeEnum.RoadType.EW);
				}
		
							
			// Connections, caps, paths and the new car must exist before the chain is walked and
			// scored. This call also refreshes both neighbours so their caps open toward the new
			// road.
			CheckRoadConnectionByRoadType(true,true);
			GetRoadLength(this.gameObject.transform.position);

		// The road counts as scored only when CheckForScoringOptions returns true and
		// ScoreControl.instance.scored is also set.
		bool scored =  ScoreControl.instance.CheckForScoringOptions(tile);
		if (scored && ScoreControl.instance.scored) {
			scored = true;
		} else {
			scored = false;
		}

		// For hotel and shop tiles, each outcome (scored or not) has its own PlayerPrefs flag.
		// While a flag is 0 the tutorial is shown in place of tile.RoadDrawn. Other tile types
		// besides these three and taxi never reach tile.RoadDrawn here.
		if (GameController.instance.selectedTile.m_type == Tile.TileType.hotel){
			if (scored){
				if (PlayerPrefs.GetInt ("hotelTutorialScore") == 0){
					TutorialControl.instance.ShowHotelTutorialScore();
				}else{
					tile.RoadDrawn (scored);
				}
			}else{
				if (PlayerPrefs.GetInt ("hotelTutorialNoScore") == 0){
					TutorialControl.instance.ShowHotelTutorialNoScore();
				}else{
					tile.RoadDrawn (scored);
				}
			}
			}

		if (GameController.instance.selectedTile.m_type == Tile.TileType.shop){
			if (scored){
				if (PlayerPrefs.GetInt ("shopTutorialScore") == 0){
					TutorialControl.instance.ShowShopTutorialScore();
				}else{
					tile.RoadDrawn (scored);
				}
			}else{
				if (PlayerPrefs.GetInt ("shopTutorialNoScore") == 0){
					TutorialControl.instance.ShowShopTutorialNoScore();
				}else{
					tile.RoadDrawn (scored);
				}
			}
			}

		if (GameController.instance.selectedTile.m_type == Tile.TileType.taxi){
			if (PlayerPrefs.GetInt ("taxiTutorial") == 0){
					TutorialControl.instance.ShowTaxiTutorial(scored);
				}else{
					tile.RoadDrawn (scored);
				}
			}

		GUIInteractionControl.instance.ShowUnZoom(false);
		
	}

	/// <summary>
	/// loop re-runs this method on joined neighbours without letting them recurse further. SpawnCar
	/// takes one car from the pool onto this road. Neighbours are refreshed with (false,false), so
	/// each call goes one tile deep.
	/// </summary>
	public void CheckRoadConnectionByRoadType (bool loop, bool SpawnCar){
		
		tile = transform.GetComponentInParent<Tile>();

		if (tile.currentTileData.road)
		{
				// Both flags are cleared before probing, so an end whose neighbour is gone ends up
				// capped.
				Connection1 = false;
				Connection2 = false;
		
		// The road type's name gives the two directions to probe. For SE, Substring(0,1) is "S"
		// and Substring(1,1) is "E".
		CheckForRoadConnection (this.gameObject.transform.position,tile.currentTileData.roadType.ToString().Substring(0,1));
		CheckForRoadConnection (this.gameObject.transform.position,tile.currentTileData.roadType.ToString().Substring(1,1));
		DebugSettings.DebugLog("Drawing Road " + tile.currentTileData.roadType + " " + Connection1 + " "  + Connection2);


			// Everything is hidden first, so the branches below need only switch on the one
			// variant they choose.
			HideAllRoads();
		//NE
		if (Connection1 == true && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NE) {
			Road = Road_NE_N_cap;
			Road_NE_N_cap.SetActive(true);
		} else if (Connection1 == false && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NE) {
			Road = Road_NE_E_cap;
			Road_NE_E_cap.SetActive(true);
		} else if (Connection1 == true && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NE) {
			Road = Road_NE;
			Road_NE.SetActive(true);
		} else if (Connection1 == false && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NE) {
			Road = Road_NE_2_cap;
			Road_NE_2_cap.SetActive(true);
		}

		//NW
		if (Connection1 == true && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NW) {
			Road = Road_NW_N_cap;
			Road_NW_N_cap.SetActive(true);
		} else if (Connection1 == false && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NW) {
			Road = Road_NW_W_cap;
			Road_NW_W_cap.SetActive(true);
		} else if (Connection1 == true && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NW) {
			Road = Road_NW;
			Road_NW.SetActive(true);
		} else if (Connection1 == false && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NW) {
			Road = Road_NW_2_cap;
			Road_NW_2_cap.SetActive(true);
		}

		//SW
		if (Connection1 == true && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SW) {
			Road = Road_SW_S_cap;
			Road_SW_S_cap.SetActive(true);
		} else if (Connection1 == false && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SW) {
			Road = Road_SW_W_cap;
			Road_SW_W_cap.SetActive(true);
		} else if (Connection1 == true && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SW) {
			Road = Road_SW;
			Road_SW.SetActive(true);
		} else if (Connection1 == false && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SW) {
			Road = Road_SW_2_cap;
			Road_SW_2_cap.SetActive(true);
		}
	
		//SE
		if (Connection1 == true && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SE) {
			Road = Road_SE_S_cap;
			Road_SE_S_cap.SetActive(true);
		} else if (Connection1 == false && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SE) {
			Road = Road_SE_E_cap;
			Road_SE_E_cap.SetActive(true);
		} else if (Connection1 == true && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SE) {
			Road = Road_SE;
			Road_SE.SetActive(true);
		} else if (Connection1 == false && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.SE) {
			Road = Road_SE_2_cap;
			Road_SE_2_cap.SetActive(true);
		}	
			
		//NS
		if (Connection1 == true && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NS) {
			Road = Road_NS_N_cap;
			Road_NS_N_cap.SetActive(true);
		} else if (Connection1 == false && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NS) {
			Road = Road_NS_S_cap;
			Road_NS_S_cap.SetActive(true);
		} else if (Connection1 == true && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NS) {
			Road = Road_NS;
			Road_NS.SetActive(true);
		} else if (Connection1 == false && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.NS) {
			Road = Road_NS_2_cap;
			Road_NS_2_cap.SetActive(true);
		}
		
		//EW
		if (Connection1 == true && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.EW) {
			Road = Road_EW_E_cap;
			Road_EW_E_cap.SetActive(true);
		} else if (Connection1 == false && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.EW) {
			Road = Road_EW_W_cap;
			Road_EW_W_cap.SetActive(true);
		} else if (Connection1 == true && Connection2 == true && tile.currentTileData.roadType == RoadTypeEnum.RoadType.EW) {
			Road = Road_EW;
			Road_EW.SetActive(true);
		} else if (Connection1 == false && Connection2 == false && tile.currentTileData.roadType == RoadTypeEnum.RoadType.EW) {
			Road = Road_EW_2_cap;
			Road_EW_2_cap.SetActive(true);
		}
		
		// The chosen variant must have its car path as child 0. A second child, if there is one,
		// becomes LeftRoad.
		if (Road != null){
			RightRoad = Road.transform.GetChild(0).gameObject.GetComponent<LeanTweenPath>();
			if (Road.transform.childCount > 1){
				LeftRoad = Road.transform.GetChild(1).gameObject.GetComponent<LeanTweenPath>();
			}
		}

		// This runs after RightRoad is set, because CarSpawn sends the new car along it.
		if (SpawnCar){
			CarSpawn();
		}

		//LOOP CONNECTIONS
		if (loop){
			if (Connection1 == true){
				Connection1Tile.roadControl.CheckRoadConnectionByRoadType(false,false);
			}
			if (Connection2 == true){
					Connection2Tile.roadControl.CheckRoadConnectionByRoadType(false,false);
				}
			}

		// Active cars on joined neighbours are sent again along their own parent road's RightRoad,
		// with the same 12 that CarSpawn uses. This runs on the neighbour calls too, so those
		// restart cars on this tile as well. Iterating over a copy keeps the foreach valid even if
		// CarsOnTile changes while it runs.
		List<Transform> carList = new List<Transform>();
		if (Connection1 == true){
				carList = new List<Transform> (Connection1Tile.roadControl.CarsOnTile);
					foreach (Transform go in carList){
							if (go.gameObject.activeSelf){
								go.gameObject.GetComponent<CarControl>().Drive (go.gameObject.GetComponent<CarControl>().parentRoadControl.RightRoad,12,go.gameObject.GetComponent<CarControl>().parentRoadControl);
							}
					}
			}
			if (Connection2 == true){
					carList = new List<Transform> (Connection2Tile.roadControl.CarsOnTile);
					foreach (Transform go in carList){
							if (go.gameObject.activeSelf){
								go.gameObject.GetComponent<CarControl>().Drive (go.gameObject.GetComponent<CarControl>().parentRoadControl.RightRoad,12,go.gameObject.GetComponent<CarControl>().parentRoadControl);
							}
					}
			}
	}
}
	
	/// <summary>
	/// Takes a car from the board's pool, resets it, makes this control its parent and starts it on
	/// RightRoad. The result is kept in car.
	/// </summary>
	void CarSpawn (){
		DebugSettings.DebugLog("Spawning Car");
		car = BoardController.instance.carPool.Spawn (carPrefab);
		car.GetComponent<CarControl>().Reset();
		car.gameObject.GetComponent<CarControl>().parentRoadControl = this;
		car.gameObject.GetComponent<CarControl>().Drive (RightRoad,12,this);
	}
	
	void CameraReturn (){
		 Camera.main.gameObject.GetComponent<CameraControl>().ReturnToOrigin(false);
	}

	/// <summary>
	/// Switches off all 24 road variants, whatever the current road type.
	/// </summary>
	public void HideAllRoads(){
		Road_NE.SetActive(false);
		Road_NE_2_cap.SetActive(false);
		Road_NE_E_cap.SetActive(false);
		Road_NE_N_cap.SetActive(false);
		Road_NW.SetActive(false);
		Road_NW_2_cap.SetActive(false);
		Road_NW_N_cap.SetActive(false);
		Road_NW_W_cap.SetActive(false);
		Road_SE.SetActive(false);
		Road_SE_2_cap.SetActive(false);
		Road_SE_E_cap.SetActive(false);
		Road_SE_S_cap.SetActive(false);
		Road_SW.SetActive(false);
		Road_SW_2_cap.SetActive(false);
		Road_SW_S_cap.SetActive(false);
		Road_SW_W_cap.SetActive(false);
		Road_NS.SetActive(false);
		Road_NS_2_cap.SetActive(false);
		Road_NS_N_cap.SetActive(false);
		Road_NS_S_cap.SetActive(false);
		Road_EW.SetActive(false);
		Road_EW_2_cap.SetActive(false);
		Road_EW_E_cap.SetActive(false);
		Road_EW_W_cap.SetActive(false);	
	}

	/// <summary>
	/// Starts a fresh walk outward from both ends of this tile's road. It rebuilds connectedRoads
	/// and hitPoints from scratch, then runs the road-end search.
	/// </summary>
	public void GetRoadLength (Vector3 pos){
	connectedRoads = new List<BoardSquare>();
	hitPoints = new List<Vector3>();
		
		if (tile.currentTileData.road)
		{
			CheckForRoads (pos,tile.currentTileData.roadType.ToString().Substring(0,1));
			CheckForRoads (pos,tile.currentTileData.roadType.ToString().Substring(1,1));
			FindRoadEnd();
		}
	}
	
	/// <summary>
	/// Resets the visited list, seeds it with this control and starts the walk. The log line reads
	/// roadEnd, which the walk sets on every path.
	/// </summary>
	void FindRoadEnd (){
		RoadEndsChecked = new List<RoadControl>();
		RoadEndsChecked.Add (this);
		CheckForRoadEnd (this,this);
		DebugSettings.DebugLog ("RoadEnd: " + tile.GetTileType() + " " + roadEnd.gameObject.transform.position.ToString());
	}
	
	/// <summary>
	/// Steps to the Connection1 neighbour unless that neighbour is the tile just left, and
	/// otherwise to the Connection2 neighbour under the same rule. The control where neither step
	/// applies, or that is already in RoadEndsChecked, becomes roadEnd.
	/// </summary>
	void CheckForRoadEnd (RoadControl roadControl, RoadControl roadControlPrev){
		if (!RoadEndsChecked.Contains (roadControl)){
				if (roadControl.Connection1 == true && roadControl.Connection1Tile != null && roadControl.Connection1Tile != roadControlPrev.tile){
					RoadEndsChecked.Add (roadControl.Connection1Tile.roadControl);
					CheckForRoadEnd (roadControl.Connection1Tile.roadControl,roadControl);
				}else if (roadControl.Connection2 == true && roadControl.Connection2Tile != null && roadControl.Connection2Tile != roadControlPrev.tile){
					CheckForRoadEnd (roadControl.Connection2Tile.roadControl,roadControl);
					RoadEndsChecked.Add(roadControl.Connection2Tile.roadControl);
				}else{
					roadEnd = roadControl;
				}
		}else{
			roadEnd = roadControl;
		}		
	}
	
	/// <summary>
	/// Marks each probe hit with a sphere of radius 0.2 in the scene view.
	/// </summary>
	void OnDrawGizmos (){
		foreach (Vector3 pos in hitPoints){
		Gizmos.DrawSphere (pos,0.2F);
		}
	}

	/// <summary>
	/// Starts 5 units toward dir and 5 units up, then casts straight down. For a tile at (10,0,20)
	/// and dir "N", the ray starts at (10,5,25). Any hit is handed to CheckHit, which may call back
	/// here from the neighbour.
	/// </summary>
	public void CheckForRoads (Vector3 pos, string dir){
			if (dir == "W"){	
				pos += new Vector3(-5,5,0);
			}else if (dir == "E"){
				pos += new Vector3(5,5,0);
			}else if (dir == "N"){
				pos += new Vector3(0,5,5);
			}else if (dir == "S"){
				pos += new Vector3(0,5,-5);
			}
		
		RaycastHit hit;
		if (Physics.Raycast(pos, Vector3.down, out hit ,Mathf.Infinity, tile.layerMask)) 
		{
			CheckHit (hit, dir);
			// The position is recorded for any hit on the mask, road or not.
			hitPoints.Add(hit.collider.transform.position);	
		}
			
	}

	/// <summary>
	/// Uses the same probe point as CheckForRoads, but checks only the adjacent tile and sets
	/// connection flags without recursing.
	/// </summary>
	public void CheckForRoadConnection (Vector3 pos, string dir){
		DebugSettings.DebugLog("Checking Road Connection " + dir);
			if (dir == "W"){	
				pos += new Vector3(-5,5,0);
			}else if (dir == "E"){
				pos += new Vector3(5,5,0);
			}else if (dir == "N"){
				pos += new Vector3(0,5,5);
			}else if (dir == "S"){
				pos += new Vector3(0,5,-5);
			}
		
		RaycastHit hit;
		if (Physics.Raycast(pos, Vector3.down, out hit ,Mathf.Infinity, tile.layerMask)) 
		{
			CheckForConnectionHit(hit, dir);
		}
			
	}

	/// <summary>
	/// Sets a connection only when the hit is another tile named "Tile" whose road has the opposite
	/// letter. A hit in the first-letter direction sets Connection2, and one in the second-letter
	/// direction sets Connection1.
	/// </summary>
	void CheckForConnectionHit (RaycastHit hit, string dir){
		if (hit.collider.name == "Tile" && hit.collider.gameObject != this.gameObject.transform.parent){	
			Tile t = hit.collider.gameObject.GetComponent<Tile>();
		
			// Excludes the parent tile, so that a ray landing back on it does not count as a
			// neighbour.
			if (t != this.transform.GetComponentInParent<Tile>())
			{
				if (t.currentTileData.road)
				{	
		
					// The neighbour must face back. Probing "E" needs a neighbour road containing
					// "W", such as EW, NW or SW.
					if (t.currentTileData.roadType.ToString().Substring (0,1) == GetOppositePole (dir)
					    || t.currentTileData.roadType.ToString().Substring (1,1) == GetOppositePole (dir)){
						if(dir == tile.currentTileData.roadType.ToString().Substring (0,1)){
							Connection2Tile = t;
							Connection2 = true;
						}else if(dir == tile.currentTileData.roadType.ToString().Substring (1,1)){
							Connection1Tile = t;
							Connection1 = true;
						}
					}		
				}
			}
		}
	}
	
	/// <summary>
	/// Adds a neighbour that faces back to connectedRoads and keeps probing from that neighbour's
	/// other end, so the whole chain is gathered recursively.
	/// </summary>
	void CheckHit (RaycastHit hit, string dir){
		if (hit.collider.name == "Tile" && hit.collider.gameObject != this.gameObject.transform.parent){	
			Tile t = hit.collider.gameObject.GetComponent<Tile>();
			
			if (t != this.transform.GetComponentInParent<Tile>())
			{
				if (t.currentTileData.road)
				{	
					if (t.currentTileData.roadType.ToString().Substring (0,1) == GetOppositePole (dir)
					    || t.currentTileData.roadType.ToString().Substring (1,1) == GetOppositePole (dir)){

						// Skipping tile data already collected ends the recursion on closed loops
						// and when a road is reached from both sides.
						if (connectedRoads.Contains (t.currentTileData)==false){
							connectedRoads.Add(t.currentTileData);	
						
								// Each road type's two letters differ, so exactly one of these two
								// checks passes. The walk goes on from the end that does not face
								// the tile we came from.
								if (t.currentTileData.roadType.ToString().Substring (0,1) != GetOppositePole (dir)){
									CheckForRoads (t.gameObject.transform.position,t.currentTileData.roadType.ToString().Substring (0,1));
									}
								
								if (t.currentTileData.roadType.ToString().Substring (1,1) != GetOppositePole (dir)){
									CheckForRoads (t.gameObject.transform.position,t.currentTileData.roadType.ToString().Substring (1,1));
								}
						}		
					}						
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a direction letter to the letter the neighbour must contain to meet it. Any other input
	/// returns string.Empty.
	/// </summary>
	string GetOppositePole (string dir){
		if (dir == "W"){
			return "E";
		}else if (dir == "E"){
			return "W";
		}else if (dir == "N"){
			return "S";
		}else if (dir == "S"){
			return "N";
		}
		return string.Empty;
	}
}
