/*
 * Moves the board camera between a tilted perspective 3D view and a top-down orthographic 2D view,
 * and flies it to tiles and scoring spots. Projection changes go through the MatrixBlender on the
 * same object, while position and tilt are tweened with LeanTween. Start must run first because it
 * records the home positions, the light's shadow mode and both matrices. The ortho matrix is
 * rebuilt whenever orthographicSize changes, with 5 for close-ups and 17.5 for the full board.
 * Tween completion callbacks hand control to the GUI, dice, smog and tutorial singletons, so much
 * of the game flow waits for these animations to finish.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// Rebuilt from orthographicSize each time that size changes. The blender only sees the matrix
    /// passed to it, so changing orthographicSize alone has no visible effect.
    /// </summary>
    Matrix4x4 ortho;
    Matrix4x4 perspective;
    public float fov = 70f;
    public float near = 0.3f;
    public float far = 1000f;
    /// <summary>
    /// Width over height, read once in Start and reused by every later ortho rebuild.
    /// </summary>
    float aspect;
    /// <summary>
    /// Half the visible board height in the 2D view, and the width is this times aspect. For
    /// example, 17.5 on a 16:9 screen shows 35 units tall by about 62.2 wide.
    /// </summary>
    public float orthographicSize = 17.5f;
	MatrixBlender blender;
    public Vector3 startPosition;
    /// <summary>
    /// Set in Start to the start position moved 0.8 along z, and used as the home spot of the 2D
    /// view.
    /// </summary>
    public Vector3 startPosition2d;
    private bool cameraUnZoom;
    public Light light;
    LightShadows shadows3d;

    /// <summary>
    /// Downward tilt in degrees for the 3D home view, used by the instant switch, the returns to
    /// origin and the 3D road score move.
    /// </summary>
    public float Angle3d = 75;
    /// <summary>
    /// Z shift added to startPosition for the 3D home view.
    /// </summary>
    public float Offset3d = -8.5f;
    /// <summary>
    /// Added to a target's z when flying to it in 3D, so the camera sits in front of the tile and
    /// looks at it through the 45 degree tilt.
    /// </summary>
    public float tileOffset3d = -6;
	public float tileOffsetWide = -0.75f;
    public Hotel3dControl hotel3dControl;
    public Shop3dControl shop3dControl;
    public Taxi3dControl taxi3dControl;
    
    public GameObject smogContainer;
    void Start()
    {
        GUIInteractionControl.instance.zoomed = false;
        startPosition = transform.position;
        // The scene's shadow setting, given back to the light on each return to the 3D view.
        shadows3d = light.shadows;
        startPosition2d = transform.position + new Vector3(0,0,.8f);
        // Both matrices share near and far, so the blender moves between two projections of the
        // same depth range.
        aspect = (float)Screen.width / (float)Screen.height;
        ortho = Matrix4x4.Ortho(-orthographicSize*aspect, orthographicSize*aspect, -orthographicSize , orthographicSize, near, far);
        perspective = Matrix4x4.Perspective(fov, aspect, near, far);
        // The MatrixBlender must be on this same GameObject, because every later view change goes
        // through it.
        blender = (MatrixBlender)GetComponent(typeof(MatrixBlender));

		ButtonControl.instance.EnableZoomButton();
        Show3dBuildings();
    }

    /// <summary>
    /// Swaps each tree, the shop, the house, the hotel and the taxi to their 3D models and hides
    /// the flat textures; Hide3dBuildings undoes each of these steps.
    /// </summary>
    public void Show3dBuildings(){
        
        foreach( Tree3dControl tree in GUIInteractionControl.instance.trees){
        	tree.ShowTree3d();
        }
        
        shop3dControl.Shop3d.SetActive(true);
        shop3dControl.house.SetActive(true);
        shop3dControl.ShowNoShopTexture();
        
        hotel3dControl.Hotel3d.SetActive(true);
        hotel3dControl.ShowNoHotelTexture();
        
        taxi3dControl.ShowNoTaxiTexture();
        taxi3dControl.Taxi3d.SetActive(true);
    }

    public void Hide3dBuildings(){
        
           foreach( Tree3dControl tree in GUIInteractionControl.instance.trees){
        	tree.ShowTree2d();
        }
        
        shop3dControl.Shop3d.SetActive(false);
        shop3dControl.house.SetActive(false);
        shop3dControl.ShowShopTexture();
        
        hotel3dControl.Hotel3d.SetActive(false);
        hotel3dControl.ShowHotelTexture();
        
        taxi3dControl.ShowTaxiTexture();
        taxi3dControl.Taxi3d.SetActive(false);
    }


    public void ZoomChange()
    {
        if(GameController.instance.SFXEnabled){
			MasterAudio.PlaySound("menu");
        }
        
        ButtonControl.instance.DisableZoomButton();
        
        //ALTERNATE CAMERA ANGLES
        if (DCSettings.instance.ViewMode3d)
        {
            DCSettings.instance.ViewMode3d = false;
        }
        else
        {
            DCSettings.instance.ViewMode3d = true;
            Show3dBuildings();
        }
        
        // Always animated, so a toggle takes one second.
        SetviewMode(true);
    }
    
    /// <summary>
    /// Applies the current ViewMode3d setting. With anim set, the projection, tilt and position all
    /// tween over one second; without it they are set at once. In both cases every current tile is
    /// restyled, with road tiles set one way and all others faded.
    /// </summary>
    public void SetviewMode(bool anim){
       if (DCSettings.instance.ViewMode3d)
        {
            light.shadows = shadows3d;
			if(anim){
            	blender.BlendToMatrix(perspective, 1f, false);
                LeanTween.rotateX(gameObject, 75, 1f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.move (gameObject, startPosition + new Vector3 (0, 0, Offset3d), 1f).setEase(LeanTweenType.easeInOutQuad);
            } else {
            	camera.projectionMatrix = perspective;
                camera.gameObject.transform.rotation = Quaternion.Euler(new Vector3(Angle3d,0, 0));
				transform.position = startPosition + new Vector3 (0, 0, Offset3d);
            
            }
                
            // In 3D, road tiles take the Zoomed state, while the 2D branch below gives them
            // Normal.
            foreach (Tile tile in GameController.instance.currentTiles){
            	if (tile.currentTileData.road){
            		tile.ChangeTileState("Zoomed", false);
            	} else {
					tile.ChangeTileState("Fade", false);
				}
            }
            
        }
        else
        {
            
            // Shadows are switched off when entering 2D; the 3D branch gives them back.
            light.shadows = LightShadows.None;
            if(anim){
            	blender.BlendToMatrix(ortho, 1f, false);
                LeanTween.rotateX(gameObject, 90, 1f).setEase(LeanTweenType.easeInOutQuad);
            	LeanTween.move(gameObject, startPosition2d, 1f).setEase(LeanTweenType.easeInOutQuad);
            } else {
            	camera.projectionMatrix = ortho;
            	camera.gameObject.transform.rotation = Quaternion.Euler(new Vector3(90,0, 0));
				transform.position = startPosition2d;
            }
            foreach (Tile tile in GameController.instance.currentTiles){
               if (tile.currentTileData.road){
            		tile.ChangeTileState("Normal", false);
            	} else {
					tile.ChangeTileState("Fade", false);
				}
            }
            

        }
    }
    private void SetFieldOfView(int fov)
    {
        Camera.main.fieldOfView = fov;
    }

    /// <summary>
    /// Flies the camera to a tile. In 3D it moves to height 5.5 in front of the tile by
    /// tileOffset3d and tilts to 45 degrees over one second. In 2D it moves straight above the tile
    /// in half a second, and CameraZoomed2d then narrows the view.
    /// </summary>
    public void ZoomToTile(GameObject tile)
    {
        GUIInteractionControl.instance.zoomed = true;
        GUIInteractionControl.instance.ScoreTray.SetActive(false);
        // Raises the smog layer to y 3 during the close-up; ReturnToOrigin lowers it back to 0.75.
        LeanTween.moveY(smogContainer, 3 , 1f);
        // When a six is taken, every smog except the one on this tile is removed.
        if(ScoreControl.instance.six){
            SmogControl.instance.RemoveAllSmogButSelected(tile.GetComponent<Tile>());
        }
        if (DCSettings.instance.ViewMode3d)
        {
            
            LeanTween.move(gameObject, new Vector3(tile.gameObject.transform.position.x, 5.5f, tile.gameObject.transform.position.z + tileOffset3d), 1f).setEase(LeanTweenType.easeInOutQuad);
        	blender.BlendToMatrix(perspective, 1f, true);
        }
        else
        {
            // The height of 7.5 is fixed; the zoom itself comes from the narrower matrix set on
            // completion.
            LeanTween.move(gameObject, new Vector3(tile.gameObject.transform.position.x, 7.5f, tile.gameObject.transform.position.z), .5f).setOnComplete(CameraZoomed2d).setEase(LeanTweenType.easeInOutQuad);
        }
        if (DCSettings.instance.ViewMode3d)
        {
        	// Only the rotation tween carries the completion callback, and both 3D tweens take one
        	// second, so CameraZoomed runs once the fly-in ends.
        	LeanTween.rotateX(gameObject, 45, 1f).setOnComplete(CameraZoomed).setEase(LeanTweenType.easeInOutQuad);
        }
        else
        {
            
        }
	}
    
    /// <summary>
    /// Second stage of the 2D zoom. A size of 5 against the home 17.5 magnifies the board 3.5
    /// times, blended over half a second, and a coroutine on Pause carries on after 0.5 seconds.
    /// </summary>
    void CameraZoomed2d(){
        orthographicSize = 5f;
        ortho = Matrix4x4.Ortho(-orthographicSize*aspect, orthographicSize*aspect, -orthographicSize , orthographicSize, near, far);
        blender.BlendToMatrix(ortho, .5f, false);
        StartCoroutine(Pause.instance.CameraZoomed(.5f));
    }

    public void CameraZoomed()
    {
        // GameController's selectedTile is dereferenced without a null check, so it must be set.
        // Park tiles get no unzoom button.
        if (GameController.instance.selectedTile.m_type != Tile.TileType.centerPark && GameController.instance.selectedTile.m_type != Tile.TileType.park)
        {
            GUIInteractionControl.instance.ShowUnZoom(true);
        }
        TileInteractionControl.instance.CameraZoomed();

    }

    /// <summary>
    /// In 3D, drifts the camera 0.2 up over the given time; in 2D it does nothing.
    /// </summary>
    public void cameraIdle(float time)
    {
        if (DCSettings.instance.ViewMode3d)
        {
            LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y + .2f, transform.position.z), time);
        }
        else
        {

        }
    }

    public void ReturnInstantToOrigin(bool unZoom)
    {
                    GUIInteractionControl.instance.zoomed = false;
                // Cancels running tweens on the camera first, so the 0.1 second tweens below are
                // not overridden by older ones.
                LeanTween.cancel(gameObject);
        if (DCSettings.instance.ViewMode3d)
        {
            LeanTween.move(gameObject, new Vector3(startPosition.x, startPosition.y, startPosition.z + Offset3d), .1f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.rotateX(gameObject, Angle3d, .1f).setEase(LeanTweenType.easeInOutQuad);
            blender.BlendToMatrix(perspective, .1f, false);
        }
        else
        {
            LeanTween.move(gameObject, startPosition2d, .1f).setEase(LeanTweenType.easeInOutQuad);
            // Resets the 2D size to the home 17.5, so the blend leaves the close-up.
            orthographicSize = 17.5f;
            ortho = Matrix4x4.Ortho(-orthographicSize*aspect, orthographicSize*aspect, -orthographicSize , orthographicSize, near, far);
        blender.BlendToMatrix(ortho, .1f, false);
        
        }
        
        
        // The score tray comes back at once here, whereas ReturnToOrigin waits for CameraToOrigin.
        GUIInteractionControl.instance.ScoreTray.SetActive(true);
    }

    /// <summary>
    /// Animated return home, where unZoom picks the follow-up. True puts the white dice back and
    /// calls the tile highlighter. False flashes the taxi score effect if the taxi count rose, then
    /// shows the end-turn tutorial. The flag is kept in cameraUnZoom because CameraToOrigin reads
    /// it when the tween ends.
    /// </summary>
    public void ReturnToOrigin(bool unZoom)
    {
        GUIInteractionControl.instance.zoomed = false;
        DebugSettings.DebugLog("Returning Cam to origin");
        cameraUnZoom = unZoom;
        LeanTween.moveY(smogContainer, .75f , 1f);
        // Spline control is turned off unless the selected tile is a park; with no selected tile
        // it is left alone.
        if(GameController.instance.selectedTile != null){
            if (GameController.instance.selectedTile.GetTileType() == Tile.TileType.centerPark || GameController.instance.selectedTile.GetTileType() == Tile.TileType.park)
            {
                
            }
            else
            {
                SplineControl.instance.DisableSplineControl();
                
            }
        }

        GUIInteractionControl.instance.ShowUnZoom(false);
        if (DCSettings.instance.ViewMode3d)
        {
            LeanTween.move(gameObject, new Vector3(startPosition.x, startPosition.y, startPosition.z + Offset3d), 1f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.rotateX(gameObject, Angle3d, 1f).setOnComplete(CameraToOrigin).setEase(LeanTweenType.easeInOutQuad);
            blender.BlendToMatrix(perspective, 1f, false);
        }
        else
        {
            // In 2D the move waits half a second and then runs for half a second, so
            // CameraToOrigin fires about one second after the call, the same as the 3D rotation.
            LeanTween.move(gameObject, startPosition2d, .5f).setOnComplete(CameraToOrigin).setDelay(.5f).setEase(LeanTweenType.easeInOutQuad);
            orthographicSize = 17.5f;
            ortho = Matrix4x4.Ortho(-orthographicSize*aspect, orthographicSize*aspect, -orthographicSize , orthographicSize, near, far);
        	blender.BlendToMatrix(ortho, .5f, false);
        }
        if (cameraUnZoom)
        {
            DiceControl.instance.MoveWhitesToPosition(true);
            BoardController.instance.HighLightAndActivateTiles(false);
            
        }
        else
        {
            if(GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerBoard.scoreBoard.TaxiCountPrev < GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerBoard.scoreBoard.TaxiCount) {
            	ScoreUIControl.instance.TaxiScoreEffect.gameObject.SetActive(true);
                StartCoroutine(Pause.instance.HideTaxiScoreEffect(2f));
            	// TaxiCountPrev is caught up to TaxiCount, so the same rise plays the effect only
            	// once.
            	GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerBoard.scoreBoard.TaxiCountPrev = GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerBoard.scoreBoard.TaxiCount;
            }
            TutorialControl.instance.ShowEndTurnTutorial();
        }
    }
    /// <summary>
    /// Runs when the return tween ends. If the return was not an unzoom, the taken die goes to the
    /// player. With a six, the smog moves to the selected tile; otherwise the GUI goes back to
    /// Normal and control is re-enabled.
    /// </summary>
    private void CameraToOrigin()
    {
        GUIInteractionControl.instance.ScoreTray.SetActive(true);
        if (!cameraUnZoom)
        {
            DiceControl.instance.SendDieToPlayer();
        }
        if (ScoreControl.instance.six)
        {
            SmogControl.instance.MoveSmogTo(GameController.instance.selectedTile);
        }
        else
        {
            GUIInteractionControl.instance.SetGuiState("Normal");
            GUIInteractionControl.EnableControl();
        }
    }

    /// <summary>
    /// In 3D, moves over half a second and does not use delay; in 2D it waits delay, then moves
    /// over one second. Both end at height 10 and call CameraMovedToScorePos.
    /// </summary>
    public void GotoScorePosition(Vector3 pos, float delay)
    {
        LeanTween.cancel(gameObject);
        if (DCSettings.instance.ViewMode3d)
        {
            // The target z is pulled back by tileOffset3d and 5 more. With the default -6, a
            // target at z 0 puts the camera at z -11.
            LeanTween.move(gameObject, new Vector3(pos.x, 10, pos.z + tileOffset3d - 5), .5f).setOnComplete(CameraMovedToScorePos).setEase(LeanTweenType.easeInOutQuad);
        }
        else
        {
            
            LeanTween.move(gameObject, new Vector3(pos.x, 10, pos.z), 1f).setOnComplete(CameraMovedToScorePos).setEase(LeanTweenType.easeInOutQuad).setDelay(delay);
        }
    }

    /// <summary>
    /// 2D follow-up to GotoRoadScorePosition. It restores the full-board size of 17.5 over one
    /// second and lets Pause continue after half a second.
    /// </summary>
    public void AtRoadScorePosition(){
        orthographicSize = 17.5f;
        ortho = Matrix4x4.Ortho(-orthographicSize*aspect, orthographicSize*aspect, -orthographicSize , orthographicSize, near, far);
        blender.BlendToMatrix(ortho, 1f, false);
        StartCoroutine(Pause.instance.AtRoadScorePosition(.5f));
    }

    /// <summary>
    /// The target is built from startPosition rather than pos: 5.5 lower in 3D and 4.5 lower in 2D.
    /// </summary>
    public void GotoRoadScorePosition(Vector3 pos)
    {
        if (DCSettings.instance.ViewMode3d)
        {
            LeanTween.move(gameObject, new Vector3(startPosition.x, startPosition.y - 5.5f, startPosition.z + Offset3d+1), .5f).setOnComplete(CameraMovedToRoadScorePos).setEase(LeanTweenType.easeInOutQuad);
            blender.BlendToMatrix(perspective, .5f, false);
            LeanTween.rotateX(gameObject, Angle3d, .5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else
        {
            LeanTween.move(gameObject, new Vector3(startPosition.x, startPosition.y - 4.5f, startPosition.z), .5f).setOnComplete(AtRoadScorePosition).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Flies to a fixed spot at x 25, z -12, dropping 5 below the current height in 3D, or 2 in 2D,
    /// where it also narrows to size 5.
    /// </summary>
    public void GotoShopScoring()
    {
        if (DCSettings.instance.ViewMode3d)
        {
            LeanTween.move(gameObject, new Vector3(25, transform.position.y - 5, -12 + tileOffset3d), .5f).setOnComplete(CameraMovedToShopScorePos).setEase(LeanTweenType.easeInOutQuad);
        }
        else
        {
            orthographicSize = 5f;
            ortho = Matrix4x4.Ortho(-orthographicSize*aspect, orthographicSize*aspect, -orthographicSize , orthographicSize, near, far);
            blender.BlendToMatrix(ortho, 1f, false);
            LeanTween.move(gameObject, new Vector3(25, transform.position.y - 2f, -12), .5f).setOnComplete(CameraMovedToShopScorePos).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// 2D follow-up to GotoHotelScoring, narrowing the view to size 5 over half a second before
    /// Pause continues.
    /// </summary>
    public void AtHotelScoring(){
        orthographicSize = 5f;
        ortho = Matrix4x4.Ortho(-orthographicSize*aspect, orthographicSize*aspect, -orthographicSize , orthographicSize, near, far);
        blender.BlendToMatrix(ortho, .5f, false);
        StartCoroutine(Pause.instance.AtHotelScoring(.5f));
    }

    /// <summary>
    /// The hotel spot is fixed at x 25, z -2, height 5.5. In 2D the move ends in AtHotelScoring
    /// instead of CameraMovedToHotelScorePos.
    /// </summary>
    public void GotoHotelScoring()
    {
        if (DCSettings.instance.ViewMode3d)
        {
            LeanTween.move(gameObject, new Vector3(25, 5.5f, -2 + tileOffset3d), .5f).setOnComplete(CameraMovedToHotelScorePos).setEase(LeanTweenType.easeInOutQuad);
            blender.BlendToMatrix(perspective, .5f, true);
        	LeanTween.rotateX(gameObject, 45, .5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else
        {
            LeanTween.move(gameObject, new Vector3(25, 5.5f, -2), .5f).setOnComplete(AtHotelScoring).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Slow five-second glide to a fixed end-of-game view at x 9, z -20, with no completion
    /// callback. The score tray is hidden first.
    /// </summary>
    public void GotoFinalScorePos()
    {
        GUIInteractionControl.instance.ScoreTray.SetActive(false);
        if (DCSettings.instance.ViewMode3d)
        {
            LeanTween.move(gameObject, new Vector3(9f, 5.5f, -20f + tileOffset3d), 5f).setEase(LeanTweenType.easeInOutQuad);
            blender.BlendToMatrix(perspective, .5f, true);
        	LeanTween.rotateX(gameObject, 45, 5f).setEase(LeanTweenType.easeInOutQuad);

        }
        else
        {
            LeanTween.move(gameObject, new Vector3(9f, 5.5f, -20f), 5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// These callbacks tell GUIInteractionControl which scoring spot the camera has reached.
    /// </summary>
    public void CameraMovedToRoadScorePos()
    {
        GUIInteractionControl.instance.CameraInRoadScorePoisitionMain();
    }

    private void CameraMovedToShopScorePos()
    {
        GUIInteractionControl.instance.CameraInShopScorePos();
    }

    private void CameraMovedToScorePos()
    {
        GUIInteractionControl.instance.CameraInScorePos();
    }

    public void CameraMovedToHotelScorePos()
    {
        GUIInteractionControl.instance.CameraInHotelScorePos();
    }
}
