/*
 * Controls one house slot: a house model, its foundation, a cross marking the slot as used, and
 * impact and smoke particles. The owning park prefab marks, drops, removes and scores it.
 * Dropping, removal and scoring each run as a chain of LeanTween completion callbacks. Scoring
 * ends by calling HouseScored on the tile's park or center park prefab, and setting marked records
 * the slot in the tile's saved data.
 */
using System.Collections;

using UnityEngine;

public class HouseControl : MonoBehaviour {

    /// <summary>
    /// 1 to 3 on a park tile, 1 to 4 on a center park tile; it selects which saved flag the marked
    /// setter writes.
    /// </summary>
    public int houseNumber;
    public Tile tile;
    
    private bool _marked;
    
    public GameObject house;
    public GameObject foundation;
    public GameObject cross;

    public ParticleSystem impact;
    public ParticleSystem smoke;

    /// <summary>
    /// True from the start of a drop until the end of its bounce. RemoveHouse clears it, and
    /// HousePlaced checks it.
    /// </summary>
    public bool Moving;

    private Vector3 originalPos;

    void Start() {
        // Landing point for DropHouse, cached once at startup.
        originalPos = house.transform.position;
    }

    public void DropHouse() {

        Moving = true;
        house.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // The drop starts at an absolute height of 30, not 30 above the landing point, so the fall
        // length depends on where the slot stands.
        house.transform.position = new Vector3(house.transform.position.x, 30f, house.transform.position.z);
        house.SetActive(true);

        LeanTween.move(house, originalPos, 0.8f).setOnComplete(HousePlaced);

        if (DCSettings.instance.ViewMode3d)
            Camera.main.GetComponent<CameraControl>().cameraIdle(2.9f);
    }

    public void RemoveHouse(bool anim) {
        // Stops a drop in progress. The house then hides after the 1 second squash, or after 1
        // second without anim, and HouseActive resets its scale to 0.3 for the next drop.
        LeanTween.cancel(house);
        Moving = false;
        foundation.SetActive(true);
        if (_marked)
            cross.SetActive(true);
        if (anim)
            LeanTween.scaleY(house, 0.1f, 1f).setOnComplete(HouseActive);
        else
            StartCoroutine(HouseActiveDelay(1f));
    }

    public IEnumerator HouseActiveDelay(float time) {
        yield return new WaitForSeconds(time);
        HouseActive();
    }

    private void HouseActive() {
        house.SetActive(false);
        house.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
    }

    private void HousePlaced() {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("crash");
        // A landing counts only if the house is still moving and visible. Otherwise the foundation
        // is shown instead, plus the cross if the slot is marked. The end turn highlight appears
        // either way.
        if (Moving && house.activeSelf) {
            StartParticles();
            // The Y scale goes 0.2, 0.4, 0.25, 0.32 and settles on 0.3, the scale DropHouse set.
            // The foundation and cross are hidden under the landed house.
            LeanTween.scaleY(house, 0.2f, 0.1f).setOnComplete(bounceBack1);
            foundation.SetActive(false);
            cross.SetActive(false);
        } else {
            foundation.SetActive(true);
            if (_marked)
                cross.SetActive(true);
        }
        GUIInteractionControl.instance.EndTurnHighlight.SetActive(true);
    }

    private void bounceBack1() {
        LeanTween.scaleY(house, 0.4f, 0.1f).setOnComplete(bounceBack2);
    }

    private void bounceBack2() {
        LeanTween.scaleY(house, 0.25f, 0.1f).setOnComplete(bounceBack3);
    }

    private void bounceBack3() {
        LeanTween.scaleY(house, 0.32f, 0.1f).setOnComplete(bounceBack4);
    }

    private void bounceBack4() {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("dog");
        LeanTween.scaleY(house, 0.3f, 0.1f);
        Moving=false;
    }

    public void StartParticles() {
        impact.gameObject.SetActive(true);
        smoke.gameObject.SetActive(true);
        impact.Stop();
        smoke.Stop();

        impact.Play();
        smoke.Play();
    }

    public void ScoreHouse() {
        DebugSettings.DebugLog("Scoring house");
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("cash");
        
        // A pulse of three 0.1 second steps: the house Y scale in 3D, or the cross in 2D. In 2D
        // only the X tween carries the callback, and the Y tween runs alongside it.
        if (DCSettings.instance.ViewMode3d) {
            LeanTween.scaleY(house, 0.4f, 0.1f).setOnComplete(bounceScoreBack1);
        } else {
            LeanTween.scaleX(cross, 1.8f, 0.1f).setOnComplete(bounceScoreBack1);
            LeanTween.scaleY(cross, 1.8f, 0.1f);   
        }

    }

    private void bounceScoreBack1() {
        if (DCSettings.instance.ViewMode3d) 
            LeanTween.scaleY(house, 0.2f, 0.1f).setOnComplete(bounceScoreBack2);
        else {
            LeanTween.scaleX(cross, 0.7f, 0.1f).setOnComplete(bounceScoreBack2);
            LeanTween.scaleY(cross, 0.7f, 0.1f);
        }
    }

    private void bounceScoreBack2() {
        if (DCSettings.instance.ViewMode3d) {
            LeanTween.scaleY(house, 0.3f, 0.1f).setOnComplete(HouseScored);
        } else {
            LeanTween.scaleX(cross, 0.9f, 0.1f).setOnComplete(HouseScored);
            LeanTween.scaleY(cross, 0.9f, 0.1f);
        }
    }

    /// <summary>
    /// Reports to the prefab of this house's tile, which counts down its scored houses.
    /// </summary>
    public void HouseScored() {
        if (tile.GetTileType() == Tile.TileType.park)
            tile.GetComponent<ParkTilePrefab>().HouseScored();
        else
            tile.GetComponent<CenterParkTilePrefab>().HouseScored();
    }

    public bool marked {
        get {
            return _marked;
        }
        // Setting true shows the cross and records the slot in the tile data by houseNumber.
        // Setting false only hides the house and cross.
        set {
            _marked = value;
            if (value) {
                cross.SetActive(true);
                if (tile.GetTileType() == Tile.TileType.park) {
                    if (houseNumber == 1)
                        tile.currentTileData.parkTile.House1 = true;
                    if (houseNumber == 2)
                        tile.currentTileData.parkTile.House2 = true;
                    if (houseNumber == 3)
                        tile.currentTileData.parkTile.House3 = true;
                } else if (tile.GetTileType() == Tile.TileType.centerPark) {
                    if (houseNumber == 1)
                        tile.currentTileData.centerParkTile.House1 = true;
                    if (houseNumber == 2)
                        tile.currentTileData.centerParkTile.House2 = true;
                    if (houseNumber == 3)
                        tile.currentTileData.centerParkTile.House3 = true;
                    if (houseNumber == 4)
                        tile.currentTileData.centerParkTile.House4 = true;
                }
            } else {
                house.SetActive(false);
                cross.SetActive(false);
            }
        }
    }
}
