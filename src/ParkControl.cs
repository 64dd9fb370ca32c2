/*
 * Marks one house on the selected park tile once the camera has zoomed in, then schedules the
 * camera's return through Pause coroutines. The tile type decides whether the house list comes
 * from CenterParkTilePrefab or ParkTilePrefab. The DCSettings view mode decides whether the house
 * drops and how long the waits last.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParkControl : MonoBehaviour
{
    public static ParkControl instance;

    public bool touchEnabled = false;

    private ParkTilePrefab parkTile;
    private CenterParkTilePrefab centerParkTile;
    private Tile.TileType tileType;

    void Awake()
    {
        instance = this;
    }

    public void SelectAvailibleHouse()
    {
        bool houseSelected = false;
        List<GameObject> houses;

        // Takes the first house whose HouseControl is unmarked: for houses that are marked,
        // unmarked, unmarked it takes the second. If all are marked, nothing changes and no
        // coroutine starts.
        if (GameController.instance.selectedTile.GetTileType() == Tile.TileType.centerPark)
        {
            houses = GameController.instance.selectedTile.GetComponent<CenterParkTilePrefab>().houses;
           
        }
        else
        {
            houses = GameController.instance.selectedTile.GetComponent<ParkTilePrefab>().houses;
        }
        foreach (var house in houses)
        {
            HouseControl hc = house.GetComponent<HouseControl>();
            if (hc.marked == false && houseSelected == false)
            {
                hc.marked = true;
                if (DCSettings.instance.ViewMode3d == true)
                { 
                    hc.DropHouse();
                    StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(3, false));
                }
                else
                {
                    StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(1, false));
                }
                if (DCSettings.instance.ViewMode3d == false)
                    StartCoroutine(Pause.instance.RemoveBuildingsAfterSeconds(2));
                houseSelected = true;
            }
        }
    }

    void CameraReturn()
    {
        Camera.main.gameObject.GetComponent<CameraControl>().ReturnToOrigin(false);
    }
}
