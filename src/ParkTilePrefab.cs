/*
 * Follows the same flow as the center park tile, but with three house slots. It positions them by
 * road type, marks them from saved ParkTile flags, drops or shows them, and removes them. Scoring
 * is staggered and counted down in houseCount, which reports ParkScored at zero. The houses list
 * and every target list are read by index 0 to 2.
 */
using System.Collections.Generic;

using UnityEngine;

public class ParkTilePrefab : MonoBehaviour {
    
    public List<Transform> houseTargetsNS;
    public List<Transform> houseTargetsEW;
    public List<Transform> houseTargetsNE;
    public List<Transform> houseTargetsNW;
    public List<Transform> houseTargetsSE;
    public List<Transform> houseTargetsSW;
    
    public List<GameObject> houses;

    /// <summary>
    /// Number of marked houses still to report back from scoring.
    /// </summary>
    private int houseCount;

    void Start() {
        
    }

    public void DimTile() {
    }

    public void DropHouses(bool anim) {
        DebugSettings.DebugLog("DropHouses");
        foreach (GameObject house in houses) {
            HouseControl houseCon = house.GetComponent<HouseControl>();
            // With anim, marked slots drop after a random 0 to 1.5 second delay; without it they
            // appear at once, and in the 2D view the foundation and cross stay visible under them.
            // Unmarked slots show only the foundation.
            if (houseCon.marked) {
                house.SetActive(true);

                if (anim)
                    StartCoroutine(Pause.instance.DropHouseDelay(houseCon, Random.Range(0f, 1.5f)));
                else
                {
                    if (!DCSettings.instance.ViewMode3d)
                    {
                        houseCon.foundation.SetActive(true);
                        houseCon.cross.SetActive(true);
                    }
                    houseCon.house.SetActive(true);
                }
            }
            else
                houseCon.foundation.SetActive(true);
        }
    }

    public void RemoveHouses(bool anim) {
        foreach (GameObject house in houses) {
            HouseControl houseCon = house.GetComponent<HouseControl>();
            houseCon.Moving = false;
            houseCon.foundation.SetActive(true);
            if (houseCon.marked)
                houseCon.cross.SetActive(true);
            // With anim, each house squashes for 1 second before hiding; without anim it hides
            // after 1 second.
            houseCon.RemoveHouse(anim);
        }
    }

    /// <summary>
    /// Only three flags are copied. The marked setter writes a true flag back to the tile data.
    /// </summary>
    public void SetupUsedHouses(ParkTile parkTile) {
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
    }

    public void SetupHousePositions(RoadTypeEnum.RoadType roadType)
    {

        // A road type outside these six leaves the slots where they are.
        if (roadType == RoadTypeEnum.RoadType.NS)
        {
            LoopHouses(houseTargetsNS);
        }
        else if (roadType == RoadTypeEnum.RoadType.EW)
        {
            LoopHouses(houseTargetsEW);
        }
        else if (roadType == RoadTypeEnum.RoadType.NE)
        {
            LoopHouses(houseTargetsNE);
        }
        else if (roadType == RoadTypeEnum.RoadType.NW)
        {
            LoopHouses(houseTargetsNW);
        }
        else if (roadType == RoadTypeEnum.RoadType.SE)
        {
            LoopHouses(houseTargetsSE);
        }
        else if (roadType == RoadTypeEnum.RoadType.SW)
        {
            LoopHouses(houseTargetsSW);
        }
    }

    private void LoopHouses(List<Transform> houseTargets)
    {
        // Hides each house and its particles, then moves the slot root onto its target.
        for (int i = 0; i < 3; i++)
        {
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
        // Delays step by 0.3 seconds, the length of one scoring pulse. Two marked houses score at
        // 0 and 0.3 seconds, with the camera idling 0.6 seconds in 3D.
        float waitTime = 0f;
        
        if (DCSettings.instance.ViewMode3d)
            Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(0.3f * activeHouses.Count);
        
        foreach (HouseControl houseCon in activeHouses) {
            StartCoroutine(Pause.instance.ScoreHouseDelay(houseCon, waitTime));
            waitTime += 0.3f;
        } 
    }

    /// <summary>
    /// Called once per scored house through HouseControl.HouseScored; the park is reported when the
    /// last one arrives.
    /// </summary>
    public void HouseScored() {
        houseCount -= 1;
        if (houseCount == 0)
            GUIInteractionControl.instance.ParkScored();
    }
}
