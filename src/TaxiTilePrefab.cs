/*
 * Shows a taxi tile's taxis and taxi stand on the board. SetTaxiPositions picks the slot set for
 * the tile's road type and places each taxi and the stand there. When animated in the 3D view it
 * lifts them 30 units so Pause coroutines can call TaxiDrop and DropTaxiStand to bring them down.
 * Each drop is a LeanTween move whose completion callback starts a chain of short Z-scale tweens
 * that squash the model and bounce it back to its rest scale, with impact and smoke particles and
 * sounds. RemoveTaxis flattens and hides the taxis and parks the stand at OriginalPos.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class TaxiTilePrefab : MonoBehaviour {

    /// <summary>
    /// Slot lists per road type; each needs at least one Transform per entry in TaxiPrefabs, since
    /// SetTaxiPositions reads them by the taxi's index.
    /// </summary>
    public List<Transform> TaxiPositionsNE;
    public List<Transform> TaxiPositionsSE;
    public List<Transform> TaxiPositionsNW;
    public List<Transform> TaxiPositionsSW;
    public List<Transform> TaxiPositionsForward;
    public List<Transform> TaxiPositionsAcross;
    /// <summary>
    /// Built in Awake in the order NE, SE, NW, Forward, Across, SW, so SetTaxiPositions reads index
    /// 3 for NS and index 4 for EW; changing this order changes which slots each road type uses.
    /// </summary>
    public List<List<Transform>> TaxiPositions;

    public List<GameObject> TaxiPrefabs;
    /// <summary>
    /// Indexed the same way as TaxiPositions: 0 NE, 1 SE, 2 NW, 3 NS, 4 EW, 5 SW.
    /// </summary>
    public List<Transform> TaxiStandPositions;

    /// <summary>
    /// Entry i of impacts and of smokes belongs to taxi i in TaxiPrefabs.
    /// </summary>
    public List<ParticleSystem> impacts;
    public List<ParticleSystem> smokes;

    public ParticleSystem TaxiStandImpact;
    public ParticleSystem TaxiStandSmoke;

    /// <summary>
    /// Set by RemoveTaxis and cleared by the first taxiActive callback that completes.
    /// </summary>
    public bool activeChange;
    /// <summary>
    /// True from the start of the stand's drop until its second bounce step, and forced false by
    /// RemoveTaxis.
    /// </summary>
    public bool Moving;
    /// <summary>
    /// Ground position of the stand without the drop offset; taxiActive moves the stand back here
    /// so a cancelled drop does not leave it raised.
    /// </summary>
    public Vector3 OriginalPos;

    public GameObject TaxiStandPrefab;

	public Material TaxiSignLit;
	public Material TaxiSignNormal;
	public GameObject TaxiSign;

	public Material taxiYellowTex;
	public Material taxiGrayTex;
	public GameObject taxiBody;

	void Awake () {
        TaxiPositions = new List<List<Transform>>();

        // Reset hides everything first, so no taxis, stand or particles show until
        // SetTaxiPositions runs.
        Reset();

        TaxiPositions.Add(TaxiPositionsNE);
        TaxiPositions.Add(TaxiPositionsSE);
        TaxiPositions.Add(TaxiPositionsNW);
        TaxiPositions.Add(TaxiPositionsForward);
        TaxiPositions.Add(TaxiPositionsAcross);
        TaxiPositions.Add(TaxiPositionsSW);
        TaxiStandPrefab.SetActive(false);
        TaxiStandImpact.gameObject.SetActive(false);
        TaxiStandSmoke.gameObject.SetActive(false);
	}

	/// <summary>
	/// True gives the lit sign with the yellow body, false the normal sign with the gray body.
	/// </summary>
	public void HighLightSign(bool highlight)
	{
		if (highlight) 
		{
			TaxiSign.renderer.material = TaxiSignLit;
			taxiBody.renderer.material = taxiYellowTex;
		} 
		else
		{
			TaxiSign.renderer.material = TaxiSignNormal;
			taxiBody.renderer.material = taxiGrayTex;
		}
	}

    /// <summary>
    /// Hides every taxi, particle object and the stand at once, with no tween; unlike taxiActive it
    /// does not move the stand back to OriginalPos.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject taxiPrefab in TaxiPrefabs)
            taxiPrefab.SetActive(false);

        foreach (ParticleSystem impact in impacts)
            impact.gameObject.SetActive(false);

        foreach (ParticleSystem smoke in smokes)
            smoke.gameObject.SetActive(false);

        TaxiStandImpact.gameObject.SetActive(false);
        TaxiStandSmoke.gameObject.SetActive(false);

        TaxiStandPrefab.SetActive(false);

    }

    /// <summary>
    /// Shrinks each taxi flat on Z over 0.3 s and hides it when done. It stops the pending drops and
    /// cancels any tween still running on the taxis and the stand so a drop cannot finish after
    /// removal.
    /// </summary>
    public void RemoveTaxis()
    {
        activeChange = true;
        GetComponent<Tile>().ChangeTileMaterial("Normal", true);
        // Stops every coroutine started on this component, including the delayed drops and
        // particle starts begun by SetTaxiPositions and TaxiDrop.
        StopAllCoroutines();
        foreach (GameObject taxi in TaxiPrefabs)
        {
            LeanTween.cancel(taxi);
            // 0.05 is the flattened Z scale; SetTaxiPositions later restores 0.3 on all axes.
            LeanTween.scaleZ(taxi, 0.05f, 0.3f).setOnComplete(taxiActive).setOnCompleteParam(taxi);
        }

        Moving = false;

        LeanTween.cancel(TaxiStandPrefab);

        DebugSettings.DebugLog("Removing taxi");
    }

    /// <summary>
    /// Completion callback of each taxi's flatten tween, so it runs once per taxi; every run hides
    /// that taxi and repeats the stand steps.
    /// </summary>
    void taxiActive(object p)
    {
        GameObject taxi = (GameObject)p;
        taxi.SetActive(false);
        if (activeChange)
            activeChange = false;

        TaxiStandPrefab.transform.position = OriginalPos;

        TaxiStandPrefab.SetActive(false);

    }

    /// <summary>
    /// Places each taxi and the stand at the slots for roadType. With anim set in the 3D view they
    /// start 30 units above the slot and the drop coroutines bring them down that same 30.
    /// </summary>
    public void SetTaxiPositions(RoadTypeEnum.RoadType roadType, bool anim)
    {

        // i walks TaxiPrefabs in order and indexes the slot, impact and smoke lists, so each must
        // hold at least as many entries as there are taxis.
        int i = 0;

        float off;
        foreach (GameObject taxiPrefab in TaxiPrefabs)
        {
            taxiPrefab.SetActive(true);
            // 0.3 is the rest scale that the bounce chain ends on, and it also undoes the 0.05 Z
            // flattening left by RemoveTaxis.
            taxiPrefab.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

            // off is 30 only when anim is set and the view is 3D; for example, anim true in the 2D
            // view gives 0, so the taxis sit directly on their slots.
            if (!anim || !DCSettings.instance.ViewMode3d)
                off = 0;
            else
                off = 30;

            // A road type outside these six leaves the taxi, its impact and its smoke where they
            // were.
            if (roadType == RoadTypeEnum.RoadType.NE)
            {
                taxiPrefab.transform.position = new Vector3(TaxiPositions[0][i].position.x, TaxiPositions[0][i].position.y + off, TaxiPositions[0][i].position.z);
                taxiPrefab.transform.rotation = TaxiPositions[0][i].rotation;

                // Impact and smoke go 0.1 below the ground slot, not at the raised spot, so they
                // appear where the taxi lands.
                impacts[i].gameObject.transform.position = new Vector3(TaxiPositions[0][i].position.x, TaxiPositions[0][i].position.y - 0.1f, TaxiPositions[0][i].position.z);
                smokes[i].gameObject.transform.position = new Vector3(TaxiPositions[0][i].position.x, TaxiPositions[0][i].position.y - 0.1f, TaxiPositions[0][i].position.z);
            }
            else if (roadType == RoadTypeEnum.RoadType.SE)
            {
                taxiPrefab.transform.position = new Vector3(TaxiPositions[1][i].position.x, TaxiPositions[1][i].position.y + off, TaxiPositions[1][i].position.z);
                taxiPrefab.transform.rotation = TaxiPositions[1][i].rotation;

                impacts[i].gameObject.transform.position = new Vector3(TaxiPositions[1][i].position.x, TaxiPositions[1][i].position.y - 0.1f, TaxiPositions[1][i].position.z);
                smokes[i].gameObject.transform.position = new Vector3(TaxiPositions[1][i].position.x, TaxiPositions[1][i].position.y - 0.1f, TaxiPositions[1][i].position.z);
            }
            else if (roadType == RoadTypeEnum.RoadType.NW)
            {
                taxiPrefab.transform.position = new Vector3(TaxiPositions[2][i].position.x, TaxiPositions[2][i].position.y + off, TaxiPositions[2][i].position.z);
                taxiPrefab.transform.rotation = TaxiPositions[2][i].rotation;

                impacts[i].gameObject.transform.position = new Vector3(TaxiPositions[2][i].position.x, TaxiPositions[2][i].position.y - 0.1f, TaxiPositions[2][i].position.z);
                smokes[i].gameObject.transform.position = new Vector3(TaxiPositions[2][i].position.x, TaxiPositions[2][i].position.y - 0.1f, TaxiPositions[2][i].position.z);
            }
            else if (roadType == RoadTypeEnum.RoadType.NS)
            {
                taxiPrefab.transform.position = new Vector3(TaxiPositions[3][i].position.x, TaxiPositions[3][i].position.y + off, TaxiPositions[3][i].position.z);
                taxiPrefab.transform.rotation = TaxiPositions[3][i].rotation;

                impacts[i].gameObject.transform.position = new Vector3(TaxiPositions[3][i].position.x, TaxiPositions[3][i].position.y - 0.1f, TaxiPositions[3][i].position.z);
                smokes[i].gameObject.transform.position = new Vector3(TaxiPositions[3][i].position.x, TaxiPositions[3][i].position.y - 0.1f, TaxiPositions[3][i].position.z);
            }
            else if (roadType == RoadTypeEnum.RoadType.EW)
            {
                taxiPrefab.transform.position = new Vector3(TaxiPositions[4][i].position.x, TaxiPositions[4][i].position.y + off, TaxiPositions[4][i].position.z);
                taxiPrefab.transform.rotation = TaxiPositions[4][i].rotation;

                impacts[i].gameObject.transform.position = new Vector3(TaxiPositions[4][i].position.x, TaxiPositions[4][i].position.y - 0.1f, TaxiPositions[4][i].position.z);
                smokes[i].gameObject.transform.position = new Vector3(TaxiPositions[4][i].position.x, TaxiPositions[4][i].position.y - 0.1f, TaxiPositions[4][i].position.z);
            }
            else if (roadType == RoadTypeEnum.RoadType.SW)
            {
                taxiPrefab.transform.position = new Vector3(TaxiPositions[5][i].position.x, TaxiPositions[5][i].position.y + off, TaxiPositions[5][i].position.z);
                taxiPrefab.transform.rotation = TaxiPositions[5][i].rotation;

                impacts[i].gameObject.transform.position = new Vector3(TaxiPositions[5][i].position.x, TaxiPositions[5][i].position.y - 0.1f, TaxiPositions[5][i].position.z);
                smokes[i].gameObject.transform.position = new Vector3(TaxiPositions[5][i].position.x, TaxiPositions[5][i].position.y - 0.1f, TaxiPositions[5][i].position.z);
            }

            // Taxi drops only run in 3D view; in 2D view the taxis are placed without the offset.
            if (anim)
                if (DCSettings.instance.ViewMode3d)
                    StartCoroutine(Pause.instance.DropTaxiRandomizer(this, Random.Range(0.0f, 1.0f), taxiPrefab, i));

            i++;
        }


        TaxiStandPrefab.SetActive(true);
        // 1.5 is the stand's rest scale, the same value its last bounce step returns to.
        TaxiStandPrefab.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        if (!anim || !DCSettings.instance.ViewMode3d)
            off = 0;
        else
            off = 30;

        // Same road-type mapping as the taxis; the stand's impact and smoke sit at the slot height
        // itself rather than 0.1 below it.
        if (roadType == RoadTypeEnum.RoadType.NE)
        {
            TaxiStandPrefab.transform.position = new Vector3(TaxiStandPositions[0].position.x, TaxiStandPositions[0].position.y + off, TaxiStandPositions[0].position.z);
            TaxiStandImpact.gameObject.transform.position = new Vector3(TaxiStandPositions[0].position.x, TaxiStandPositions[0].position.y, TaxiStandPositions[0].position.z);
            TaxiStandSmoke.gameObject.transform.position = new Vector3(TaxiStandPositions[0].position.x, TaxiStandPositions[0].position.y, TaxiStandPositions[0].position.z);
        }
        else if (roadType == RoadTypeEnum.RoadType.SE)
        {
            TaxiStandPrefab.transform.position = new Vector3(TaxiStandPositions[1].position.x, TaxiStandPositions[1].position.y + off, TaxiStandPositions[1].position.z);
            TaxiStandImpact.gameObject.transform.position = new Vector3(TaxiStandPositions[1].position.x, TaxiStandPositions[1].position.y, TaxiStandPositions[1].position.z);
            TaxiStandSmoke.gameObject.transform.position = new Vector3(TaxiStandPositions[1].position.x, TaxiStandPositions[1].position.y, TaxiStandPositions[1].position.z);
        }
        else if (roadType == RoadTypeEnum.RoadType.NW)
        {
            TaxiStandPrefab.transform.position = new Vector3(TaxiStandPositions[2].position.x, TaxiStandPositions[2].position.y + off, TaxiStandPositions[2].position.z);
            TaxiStandImpact.gameObject.transform.position = new Vector3(TaxiStandPositions[2].position.x, TaxiStandPositions[2].position.y, TaxiStandPositions[2].position.z);
            TaxiStandSmoke.gameObject.transform.position = new Vector3(TaxiStandPositions[2].position.x, TaxiStandPositions[2].position.y, TaxiStandPositions[2].position.z);
        }
        else if (roadType == RoadTypeEnum.RoadType.NS)
        {
            TaxiStandPrefab.transform.position = new Vector3(TaxiStandPositions[3].position.x, TaxiStandPositions[3].position.y + off, TaxiStandPositions[3].position.z);
            TaxiStandImpact.gameObject.transform.position = new Vector3(TaxiStandPositions[3].position.x, TaxiStandPositions[3].position.y, TaxiStandPositions[3].position.z);
            TaxiStandSmoke.gameObject.transform.position = new Vector3(TaxiStandPositions[3].position.x, TaxiStandPositions[3].position.y, TaxiStandPositions[3].position.z);
        }
        else if (roadType == RoadTypeEnum.RoadType.EW)
        {
            TaxiStandPrefab.transform.position = new Vector3(TaxiStandPositions[4].position.x, TaxiStandPositions[4].position.y + off, TaxiStandPositions[4].position.z);
            TaxiStandImpact.gameObject.transform.position = new Vector3(TaxiStandPositions[4].position.x, TaxiStandPositions[4].position.y, TaxiStandPositions[4].position.z);
            TaxiStandSmoke.gameObject.transform.position = new Vector3(TaxiStandPositions[4].position.x, TaxiStandPositions[4].position.y, TaxiStandPositions[4].position.z);
        }
        else if (roadType == RoadTypeEnum.RoadType.SW)
        {
            TaxiStandPrefab.transform.position = new Vector3(TaxiStandPositions[5].position.x, TaxiStandPositions[5].position.y + off, TaxiStandPositions[5].position.z);
            TaxiStandImpact.gameObject.transform.position = new Vector3(TaxiStandPositions[5].position.x, TaxiStandPositions[5].position.y, TaxiStandPositions[5].position.z);
            TaxiStandSmoke.gameObject.transform.position = new Vector3(TaxiStandPositions[5].position.x, TaxiStandPositions[5].position.y, TaxiStandPositions[5].position.z);
        }

        // Takes off the drop offset so OriginalPos is the ground slot. For example, a slot at y 2
        // with anim set in 3D puts the stand at y 32, and this stores y 2.
        OriginalPos = new Vector3(TaxiStandPrefab.transform.position.x, TaxiStandPrefab.transform.position.y - off, TaxiStandPrefab.transform.position.z);

        if (anim)
        {
            if (DCSettings.instance.ViewMode3d)
            {
                float delay;
                // The tile the player has selected drops its stand at once; other tiles pass
                // DropTaxiStandDelay a random value from 0 to 1.5.
                if (GameController.instance.selectedTile != GetComponent<Tile>())
                    delay = Random.Range(0.0f, 1.5f);
                else
                    delay = 0.0f;
                StartCoroutine(Pause.instance.DropTaxiStandDelay(this, delay));
            }
        }

        // Runs whether or not anim is set: 3D fades the tile to its zoomed texture, while 2D
        // starts the camera return after 0.5 s.
        if (DCSettings.instance.ViewMode3d)
        {
            GetComponent<Tile>().ChangeTileMaterial("Zoomed", true);
        }
        else
        {
            StartCoroutine(Pause.instance.ReturnCameraAfterSeconds(0.5f, false));
        }
    }

    /// <summary>
    /// Moves the stand 30 down over 0.8 s from where SetTaxiPositions raised it; this 30 must match
    /// the offset used there or the stand ends off its slot.
    /// </summary>
    public void DropTaxiStand()
    {
        Moving = true;
        LeanTween.move(TaxiStandPrefab, new Vector3(TaxiStandPrefab.transform.position.x, TaxiStandPrefab.transform.position.y-30, TaxiStandPrefab.transform.position.z), 0.8f).setOnComplete(TaxiStandPlaced);
    }

    /// <summary>
    /// Landing step: plays the crash sound if SFX is on, restarts the stand particles and begins
    /// the squash chain.
    /// </summary>
    void TaxiStandPlaced()
    {
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("crash");
        StartParticles(TaxiStandImpact, TaxiStandSmoke);
        // Z scale steps through 1.2, 1.7, 1.3, 1.6 and then 1.5, each over 0.1 s, so the stand
        // wobbles for 0.5 s and ends at its 1.5 rest scale.
        LeanTween.scaleZ(TaxiStandPrefab, 1.2f, 0.1f).setOnComplete(bounceBack1TaxiStand);
    }

    void bounceBack1TaxiStand()
    {
        LeanTween.scaleZ(TaxiStandPrefab, 1.7f, 0.1f).setOnComplete(bounceBack2TaxiStand);
    }

    void bounceBack2TaxiStand()
    {
        // Moving clears here, 0.2 s after landing, not at the end of the chain.
        Moving = false;
        LeanTween.scaleZ(TaxiStandPrefab, 1.3f, 0.1f).setOnComplete(bounceBack3TaxiStand);
    }

    void bounceBack3TaxiStand()
    {
        LeanTween.scaleZ(TaxiStandPrefab, 1.6f, 0.1f).setOnComplete(bounceBack4TaxiStand);
    }

    void bounceBack4TaxiStand()
    {
        // The whistle plays as the final 0.1 s step begins.
        if (GameController.instance.SFXEnabled)
            MasterAudio.PlaySound("whistle");
        LeanTween.scaleZ(TaxiStandPrefab, 1.5f, 0.1f);
    }

    /// <summary>
    /// i must be the taxi's index in TaxiPrefabs so that the matching impact and smoke fire.
    /// </summary>
    public void TaxiDrop(GameObject taxiPrefab, int i)
    {
        LeanTween.move(taxiPrefab, new Vector3(taxiPrefab.transform.position.x, taxiPrefab.transform.position.y-30, taxiPrefab.transform.position.z), 0.8f).setOnComplete(TaxiPlaced).setOnCompleteParam(taxiPrefab);
        // The 0.8 s wait equals the move's duration, so the particles start as the taxi lands.
        StartCoroutine(Pause.instance.StartTaxiParticlesAfterSeconds(this, 0.8f, impacts[i], smokes[i]));

    }

    void TaxiPlaced(object p)
    {
        GameObject taxiPrefab = (GameObject)p;

        // Z scale steps through 0.2, 0.4, 0.25, 0.35 and then 0.3, each over 0.1 s; the last
        // matches the 0.3 rest scale set in SetTaxiPositions.
        LeanTween.scaleZ(taxiPrefab, 0.2f, 0.1f).setOnComplete(bounceBack1).setOnCompleteParam(taxiPrefab);
    }

    void bounceBack1(object p)
    {
        GameObject taxiPrefab = (GameObject)p;
        LeanTween.scaleZ(taxiPrefab, 0.4f, 0.1f).setOnComplete(bounceBack2).setOnCompleteParam(taxiPrefab);
    }

    void bounceBack2(object p)
    {
        GameObject taxiPrefab = (GameObject)p;
        LeanTween.scaleZ(taxiPrefab, 0.25f, 0.1f).setOnComplete(bounceBack3).setOnCompleteParam(taxiPrefab);
    }

    void bounceBack3(object p)
    {
        GameObject taxiPrefab = (GameObject)p;
        LeanTween.scaleZ(taxiPrefab, 0.35f, 0.1f).setOnComplete(bounceBack4).setOnCompleteParam(taxiPrefab);
    }

    void bounceBack4(object p)
    {
        GameObject taxiPrefab = (GameObject)p;
        LeanTween.scaleZ(taxiPrefab, 0.3f, 0.1f);
    }

    /// <summary>
    /// Objects are activated first because Reset leaves them inactive; Stop then Play restarts a
    /// system that may still be running from an earlier landing.
    /// </summary>
    public void StartParticles(ParticleSystem impact, ParticleSystem smoke)
    {
        impact.gameObject.SetActive(true);
        smoke.gameObject.SetActive(true);

        impact.Stop();
        smoke.Stop();
        impact.Play();
        smoke.Play();
    }

}
