/*
 * Turns a tap on an active tile into a zoom and the follow-up interaction. A tap stores the tile
 * in pickObject and asks DiceControl to choose a die. ZoomToTile then makes pickObject
 * GameController's selected tile and zooms the camera. CameraZoomed sends park tiles to
 * ParkControl and other tiles to SplineControl, so it must run after ZoomToTile.
 */
using UnityEngine;

public class TileInteractionControl : MonoBehaviour
{
    public static TileInteractionControl instance;
    public Tile pickObject;
    public bool touchEnabled = false;

    void Awake()
    {
        instance = this;
        // Forces touchEnabled to false even if it was set in the inspector, so the first
        // EnableTouch call subscribes.
        DisableTouch();
    }

    void Start()
    {
    }

    void OnDisable()
    {
        DisableTouch();
    }

    public void EnableTouch()
    {
        if (touchEnabled == false)
        {
            EasyTouch.On_SimpleTap += HandleOn_SimpleTap;
            touchEnabled = true;
        }
    }

    public void DisableTouch()
    {
        if (touchEnabled == true)
        {
            EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
            touchEnabled = false;
        }
    }

    private void HandleOn_SimpleTap(Gesture gesture)
    {
        if (gesture.pickObject && gesture.pickObject.gameObject.layer == 12 && gesture.pickObject.gameObject.GetComponent<Tile>().tileActive)
        {
            pickObject = gesture.pickObject.GetComponent<Tile>();
            DiceControl.instance.ChooseDie();
        }
    }

    public void ZoomToTile()
    {
        GUIInteractionControl.instance.SetGuiState("Zoomed");
        BoardController.instance.DeactivateAllTiles();
        Camera.main.gameObject.GetComponent<CameraControl>().ZoomToTile(pickObject.gameObject);
        GameController.instance.selectedTile = pickObject;
        GameController.instance.selectedTile.SelectedTile.SetActive(true);

        // The first-zoom tutorial is offered only for tiles that are neither park type.
        if (GameController.instance.selectedTile.m_type != Tile.TileType.park && GameController.instance.selectedTile.m_type != Tile.TileType.centerPark)
            TutorialControl.instance.ShowFirstZoomTutorial();
        
    }

    public void CameraZoomed()
    {
        if (GameController.instance.selectedTile.GetTileType () == Tile.TileType.centerPark || GameController.instance.selectedTile.GetTileType () == Tile.TileType.park) {
			ParkControl.instance.SelectAvailibleHouse ();
		} else {
			SplineControl.instance.EnableSplineControl ();
		}
    }

    public Tile ReturnTileById(int id)
    {
        Tile tileToReturn = null;

        // Scans every current tile without stopping early; returns null when no instance ID
        // matches.
        foreach (var check in GameController.instance.currentTiles)
        {
            if (check.gameObject.GetInstanceID() == id)
            {
                tileToReturn = check;
            }
        }
        return tileToReturn;
    }
}
