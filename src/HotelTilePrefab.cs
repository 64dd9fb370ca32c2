/*
 * Shows a hotel on a tile at a spot chosen by road type, drops it from above with particles and
 * sounds in the 3D view, and removes it by squashing it away. SetHotelPosition must run first: it
 * resets the scale, places the hotel and particles, records OriginalPos and, when animating in 3D,
 * schedules DropHotel through Pause. DropHotel and the bounceBack methods then run one after
 * another as LeanTween completion callbacks. While the score is shown, the road scoring animation
 * is started either by the bounce or by SetHotelPosition itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotelTilePrefab : MonoBehaviour {

    public List<Transform> HotelPositions;
    public GameObject HotelPrefab;
    public ParticleSystem impact;
    public ParticleSystem smoke;

    /// <summary>
    /// True from the start of a drop until the second bounce step; RemoveHotel clears it.
    /// </summary>
    public bool Moving;
    /// <summary>
    /// Resting position of the hotel; HotelActive puts it back there after removal.
    /// </summary>
    public Vector3 OriginalPos;

    /// <summary>
    /// Hides the hotel and its particles so nothing shows before SetHotelPosition runs.
    /// </summary>
    void Awake() {
        Reset();
    }

    public void Reset() {
        HotelPrefab.SetActive(false);
        impact.gameObject.SetActive(false);
        smoke.gameObject.SetActive(false);
    }

    public void RemoveHotel() {
        Moving = false;
        this.GetComponent<Tile>().ChangeTileMaterial("Normal", true);
        // Cancels any running drop or bounce first, so they stop tweening the hotel while it
        // shrinks. After the 1 second squash, HotelActive moves it back to OriginalPos and hides
        // it, leaving its scale squashed.
        LeanTween.cancel(HotelPrefab);
        DebugSettings.DebugLog("Removing hotel");
        LeanTween.scaleY(HotelPrefab, 0.1f, 1f).setOnComplete(HotelActive);
    }

    private void HotelActive() {
        HotelPrefab.transform.position = OriginalPos;
        HotelPrefab.SetActive(false);

    }
    
    /// <summary>
    /// With anim in the 3D view the hotel starts 30 units above its spot and DropHotel brings it
    /// down by the same 30; elsewhere it is placed on its spot, since only the 3D view drops it.
    /// </summary>
    public void SetHotelPosition(RoadTypeEnum.RoadType roadType, bool anim) {
        HotelPrefab.SetActive(true);
        // Undoes the 0.1 Y squash left by RemoveHotel. 1.1 is also the scale the bounce chain ends
        // on.
        HotelPrefab.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        
        float addY;
        if (!anim || !DCSettings.instance.ViewMode3d)
            addY = 0f;
        else
            addY = 30f;
        
        // Index for each road type: NE 0, SE 1, NW 2, NS 3, EW 4, SW 5, so HotelPositions needs
        // six entries in that order. The particles sit at a fixed offset from the spot, without
        // the drop height; a spot at (5, 0, 2) puts them at (4.1, 0.1, 2.2). A road type outside
        // these six leaves every position as it was.
        if (roadType == RoadTypeEnum.RoadType.NE) {
            HotelPrefab.transform.position = new Vector3(HotelPositions[0].position.x,
                                                                   HotelPositions[0].position.y + addY,
                                                                   HotelPositions[0].position.z);
            impact.gameObject.transform.position = new Vector3(HotelPositions[0].position.x - 0.9f,
                                                               HotelPositions[0].position.y + 0.1f,
                                                               HotelPositions[0].position.z + 0.2f);
            smoke.gameObject.transform.position = new Vector3(HotelPositions[0].position.x - 0.9f,
                                                              HotelPositions[0].position.y + 0.1f,
                                                              HotelPositions[0].position.z + 0.2f);
        } else if (roadType == RoadTypeEnum.RoadType.SE) {
            HotelPrefab.transform.position = new Vector3(HotelPositions[1].position.x,
                                                                   HotelPositions[1].position.y + addY,
                                                                   HotelPositions[1].position.z);
            impact.gameObject.transform.position = new Vector3(HotelPositions[1].position.x - 0.9f,
                                                               HotelPositions[1].position.y + 0.1f,
                                                               HotelPositions[1].position.z + 0.2f);
            smoke.gameObject.transform.position = new Vector3(HotelPositions[1].position.x - 0.9f,
                                                              HotelPositions[1].position.y + 0.1f,
                                                              HotelPositions[1].position.z + 0.2f);
        } else if (roadType == RoadTypeEnum.RoadType.NW) {
            HotelPrefab.transform.position = new Vector3(HotelPositions[2].position.x,
                                                                   HotelPositions[2].position.y + addY,
                                                                   HotelPositions[2].position.z);
            impact.gameObject.transform.position = new Vector3(HotelPositions[2].position.x - 0.9f,
                                                               HotelPositions[2].position.y + 0.1f,
                                                               HotelPositions[2].position.z + 0.2f);
            smoke.gameObject.transform.position = new Vector3(HotelPositions[2].position.x - 0.9f,
                                                              HotelPositions[2].position.y + 0.1f,
                                                              HotelPositions[2].position.z + 0.2f);
        } else if (roadType == RoadTypeEnum.RoadType.NS) {
            HotelPrefab.transform.position = new Vector3(HotelPositions[3].position.x,
                                                                   HotelPositions[3].position.y + addY,
                                                                   HotelPositions[3].position.z);
            impact.gameObject.transform.position = new Vector3(HotelPositions[3].position.x - 0.9f,
                                                               HotelPositions[3].position.y + 0.1f,
                                                               HotelPositions[3].position.z + 0.2f);
            smoke.gameObject.transform.position = new Vector3(HotelPositions[3].position.x - 0.9f,
                                                              HotelPositions[3].position.y + 0.1f,
                                                              HotelPositions[3].position.z + 0.2f);
        } else if (roadType == RoadTypeEnum.RoadType.EW) {
            HotelPrefab.transform.position = new Vector3(HotelPositions[4].position.x,
                                                                   HotelPositions[4].position.y + addY,
                                                                   HotelPositions[4].position.z);
            impact.gameObject.transform.position = new Vector3(HotelPositions[4].position.x - 0.9f,
                                                               HotelPositions[4].position.y + 0.1f,
                                                               HotelPositions[4].position.z + 0.2f);
            smoke.gameObject.transform.position = new Vector3(HotelPositions[4].position.x - 0.9f,
                                                              HotelPositions[4].position.y + 0.1f,
                                                              HotelPositions[4].position.z + 0.2f);
        } else if (roadType == RoadTypeEnum.RoadType.SW) {
            HotelPrefab.transform.position = new Vector3(HotelPositions[5].position.x,
                                                                   HotelPositions[5].position.y + addY,
                                                                   HotelPositions[5].position.z);
            impact.gameObject.transform.position = new Vector3(HotelPositions[5].position.x - 0.9f,
                                                               HotelPositions[5].position.y + 0.1f,
                                                               HotelPositions[5].position.z + 0.2f);
            smoke.gameObject.transform.position = new Vector3(HotelPositions[5].position.x - 0.9f,
                                                              HotelPositions[5].position.y + 0.1f,
                                                              HotelPositions[5].position.z + 0.2f);
        }
        // The resting position without the drop height: a spot at y 0 with anim in 3D gives a
        // start at 30 and OriginalPos at 0.
        OriginalPos = new Vector3(HotelPrefab.transform.position.x, HotelPrefab.transform.position.y - addY, HotelPrefab.transform.position.z);
        
        if (anim && DCSettings.instance.ViewMode3d) {

            float waitTime;
            // The selected tile drops at once, and other tiles drop after a random 0 to 1.5
            // seconds.
            if (GameController.instance.selectedTile != this.GetComponent<Tile>())
                waitTime = Random.Range(0f, 1.5f);
            else
                waitTime = 0f;

            StartCoroutine(Pause.instance.DropHotelDelay(this, waitTime));
        } else if (anim && ScoreControl.instance.scored){
            LeanTween.cancel(Camera.main.gameObject);
            GUIInteractionControl.instance.ScoreRoadsAnimation();
        }
        
        // The 2D view returns the camera after half a second, unless scoring is running.
        if (DCSettings.instance.ViewMode3d)
            this.GetComponent<Tile>().ChangeTileMaterial("Zoomed", true);
        else {
            this.GetComponent<Tile>().ChangeTileMaterial("Normal", true);
            if (!ScoreControl.instance.scored)
                StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(0.5f, false));
        }
    }
    
    /// <summary>
    /// Expects the hotel to start 30 units above its spot, as SetHotelPosition leaves it, and lands
    /// it there in 0.8 seconds.
    /// </summary>
    public void DropHotel() {        
        Moving = true;
        LeanTween.move(HotelPrefab, new Vector3(HotelPrefab.transform.position.x,
                                            HotelPrefab.transform.position.y - 30f, 
                                            HotelPrefab.transform.position.z), 0.8f).setOnComplete(HotelPlaced);
    }
    
    /// <summary>
    /// Landing plays the crash, restarts the particles and starts a squash and stretch of the Y
    /// scale: 0.8, 1.2, 0.9, 1.15, then 1.1, each step taking 0.1 seconds.
    /// </summary>
    private void HotelPlaced() {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("crash");
        StartParticles();
        LeanTween.scaleY(HotelPrefab, 0.8f, 0.1f).setOnComplete(bounceBack1);
    }
    
    private void bounceBack1() {
        LeanTween.scaleY(HotelPrefab, 1.2f, 0.1f).setOnComplete(bounceBack2);
    }
    
    /// <summary>
    /// Moving ends here, partway through the bounce. During scoring, the road scoring animation
    /// starts while the last two steps are still running.
    /// </summary>
    private void bounceBack2() {
        Moving = false;
        LeanTween.scaleY(HotelPrefab, 0.9f, 0.1f).setOnComplete(bounceBack3);
        if (ScoreControl.instance.scored) {
            LeanTween.cancel(Camera.main.gameObject);
            GUIInteractionControl.instance.ScoreRoadsAnimation();
        }
    }
    
    private void bounceBack3() {
        LeanTween.scaleY(HotelPrefab, 1.15f, 0.1f).setOnComplete(bounceBack4);
    }
    
    /// <summary>
    /// The last step returns to 1.1, the scale SetHotelPosition sets, and rings the bell.
    /// </summary>
    private void bounceBack4() {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("bell");
        LeanTween.scaleY(HotelPrefab, 1.1f, 0.1f);
    }

    /// <summary>
    /// Stopping before playing restarts each system from the beginning, even if it is still playing
    /// from an earlier landing.
    /// </summary>
    public void StartParticles() {
        impact.gameObject.SetActive(true);
        smoke.gameObject.SetActive(true);
        impact.Stop();
        smoke.Stop();

        impact.Play();
        smoke.Play();
    }
}
