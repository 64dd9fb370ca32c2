/*
 * Drives the four house slots of a center park tile: it places them by road type, marks them from
 * saved tile data, shows or drops the marked ones, removes them, and scores them. SetupUsedHouses
 * and SetupHousePositions prepare the slots before DropHouses shows them. ScoreHouses counts the
 * marked houses into houseCount and staggers their scoring. Each HouseControl then reports back
 * through HouseScored, which reports the park as scored once the count is back to zero.
 */
using System.Collections.Generic;

using UnityEngine;

public class CenterParkTilePrefab : MonoBehaviour {

    /// <summary>
    /// Landing spots for each road type. Each list is read by index 0 to 3, so it needs at least
    /// four entries in the same order as houses.
    /// </summary>
    public List<Transform> houseTargetsNS;
    public List<Transform> houseTargetsEW;
    public List<Transform> houseTargetsNE;
    public List<Transform> houseTargetsNW;
    public List<Transform> houseTargetsSE;
    public List<Transform> houseTargetsSW;

    public List<GameObject> houses;

    /// <summary>
    /// Number of marked houses whose scoring has not reported back yet; ScoreHouses raises it and
    /// HouseScored lowers it.
    /// </summary>
    private int houseCount;

    void Start() {

    }

    public void DropHouses(bool anim) {
        DebugSettings.DebugLog("DropHouses");
        foreach (GameObject house in houses) {
            HouseControl houseCon = house.GetComponent<HouseControl>();
            // Unmarked slots keep only their foundation. With anim, each marked house gets its own
            // random delay of 0 to 1.5 seconds, so the drops do not land together. Without anim,
            // the 2D view also shows the foundation and cross, while the 3D view shows only the
            // house.
            if (houseCon.marked) {
                house.SetActive(true);

                if (anim)
                    StartCoroutine(Pause.instance.DropHouseDelay(houseCon, Random.Range(0f, 1.5f)));
                else {
                    if (!DCSettings.instance.ViewMode3d) {
                        houseCon.foundation.SetActive(true);
                        houseCon.cross.SetActive(true);
                    }
                    houseCon.house.SetActive(true);
                }
            } else
                houseCon.foundation.SetActive(true);
        }
    }

    public void RemoveHouses(bool anim) {
        foreach (GameObject house in houses) {
            HouseControl houseCon = house.GetComponent<HouseControl>();
            houseCon.foundation.SetActive(true);
            if (houseCon.marked)
                houseCon.cross.SetActive(true);
            houseCon.RemoveHouse(anim);
        }
    }

    private void HouseActive(object p) {
        GameObject house = (GameObject)p;
        house.SetActive(false);
    }

    /// <summary>
    /// Copies the four saved flags into the slots. The marked setter writes a true flag back to the
    /// tile data by house number.
    /// </summary>
    public void SetupUsedHouses(CenterParkTile parkTile) {
        if (parkTile.House1)
            houses[0].GetComponent<HouseControl>().marked = true;
        else
            houses[0].GetComponent<HouseControl>().marked = false;

        if (parkTile.House2)
            houses[1].GetComponent<HouseControl>().marked = true;
        else
            houses[1].GetComponent<HouseControl>().marked = false;

        if (parkTile.House3)
            houses[2].GetComponent<HouseControl>().marked = true;
        else
            houses[2].GetComponent<HouseControl>().marked = false;

        if (parkTile.House4)
            houses[3].GetComponent<HouseControl>().marked = true;
        else
            houses[3].GetComponent<HouseControl>().marked = false;
    }
    /// <summary>
    /// A road type outside these six leaves every slot where it is.
    /// </summary>
    public void SetupHousePositions(RoadTypeEnum.RoadType roadType) {

        if (roadType == RoadTypeEnum.RoadType.NS) {
            LoopHouses(houseTargetsNS);
        } else if (roadType == RoadTypeEnum.RoadType.EW) {
            LoopHouses(houseTargetsEW);
        } else if (roadType == RoadTypeEnum.RoadType.NE) {
            LoopHouses(houseTargetsNE);
        } else if (roadType == RoadTypeEnum.RoadType.NW) {
            LoopHouses(houseTargetsNW);
        } else if (roadType == RoadTypeEnum.RoadType.SE) {
            LoopHouses(houseTargetsSE);
        } else if (roadType == RoadTypeEnum.RoadType.SW) {
            LoopHouses(houseTargetsSW);
        }
    }

    /// <summary>
    /// Hides each house and its particles before moving the slot onto its target, so nothing from
    /// an earlier layout shows until the next drop.
    /// </summary>
    private void LoopHouses(List<Transform> houseTargets) {
        for (int i = 0; i < 4; i++) {
            HouseControl houseCon = houses[i].GetComponent<HouseControl>();
            houseCon.house.SetActive(false);
            houseCon.impact.gameObject.SetActive(false);
            houseCon.smoke.gameObject.SetActive(false);
            houses[i].transform.position = houseTargets[i].position;
        }
    }
    public void ScoreHouses() {
        
        List<HouseControl> activeHouses = new List<HouseControl>();
        foreach (GameObject house in houses) {
            HouseControl houseCon = house.GetComponent<HouseControl>();
            if (houseCon.marked) {
                activeHouses.Add(houseCon);
                houseCount += 1;
            }
        }
        // With three marked houses the delays are 0, 0.3 and 0.6 seconds, and the camera idles 0.9
        // seconds. The 0.3 step matches the three 0.1 second steps of HouseControl.ScoreHouse.
        // With no marked house, nothing is started and ParkScored is not reached from here.
        float waitTime = 0f;
        
        if (DCSettings.instance.ViewMode3d)
            Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(0.3f * activeHouses.Count);
        
        foreach (HouseControl houseCon in activeHouses) {
            StartCoroutine(Pause.instance.ScoreHouseDelay(houseCon, waitTime));
            waitTime += 0.3f;
        }
        
    }

    public void HouseScored() {
        houseCount -= 1;
        if (houseCount == 0)
            GUIInteractionControl.instance.ParkScored();
    } 
}
