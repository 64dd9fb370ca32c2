/*
 * Controls the shop model on a tile: it places the model beside the drawn road, drops it in with a
 * squash-and-bounce, plays impact effects and removes it. SetShopPosition picks one of six anchor
 * points by road type. In 3D view it starts the model 30 units high and leaves the drop to a
 * delayed Pause coroutine. DropShop and the chained bounceBack callbacks then animate the landing.
 * OriginalPos holds the resting spot, which RemoveShop restores once the model has shrunk and been
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopTilePrefab : MonoBehaviour {

	public List<Transform> ShopPositions;
	public GameObject ShopPrefab;
	public ParticleSystem impact;
	public ParticleSystem smoke;

	/// <summary>
	/// True from the start of the drop until the second bounce step, and forced false by
	/// RemoveShop.
	/// </summary>
	public bool Moving;
	
	/// <summary>
	/// The resting position without the drop offset, so a removed shop returns to the ground spot
	/// rather than the raised start.
	/// </summary>
	public Vector3 OriginalPos;
		
	void Awake (){
		Reset ();
	}
	
	/// <summary>
	/// Hides the model and both particle objects without touching position or scale.
	/// </summary>
	public void Reset (){
		ShopPrefab.SetActive(false);
		impact.gameObject.SetActive(false);
		smoke.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Cancels any running drop or bounce first, so they cannot fight the shrink. The model is
	/// squashed to Y 0.1 over 1 s and then reset and hidden in ShopActive.
	/// </summary>
	public void RemoveShop (){
		Moving = false;
		LeanTween.cancel (ShopPrefab);
		DebugSettings.DebugLog ("Removing hotel");
		LeanTween.scaleY(ShopPrefab,0.1F,1).setOnComplete(ShopActive);
		GetComponent<Tile>().ChangeTileMaterial("Normal",true);
	}	

	void ShopActive (){
		ShopPrefab.transform.position = OriginalPos;
		ShopPrefab.SetActive(false);
	}
		
	/// <summary>
	/// ShopPositions must hold six points in the order NE, SE, NW, NS, EW, SW. With anim true in
	/// the 3D view the shop starts 30 units up, for DropShop to bring down.
	/// </summary>
	public void SetShopPosition (RoadTypeEnum.RoadType roadType, bool anim){
		ShopPrefab.SetActive(true);
		ShopPrefab.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
		
		float offset;
	
		//ANIMATE IN?
		if (anim && DCSettings.instance.ViewMode3d){
			offset = 30;
		}else{
			offset = 0;
		}
			
			if (roadType == RoadTypeEnum.RoadType.NE)
			{
				// The particles sit 0.1 above the anchor and 0.2 toward +Z, and never take the
				// drop offset, so they fire at ground level.
				ShopPrefab.transform.position = new Vector3(ShopPositions[0].position.x,ShopPositions[0].position.y + offset,ShopPositions[0].position.z);
				impact.gameObject.transform.position = new Vector3(ShopPositions[0].position.x,ShopPositions[0].position.y + 0.1f,ShopPositions[0].position.z + 0.2f);
				smoke.gameObject.transform.position = new Vector3(ShopPositions[0].position.x,ShopPositions[0].position.y + 0.1f,ShopPositions[0].position.z + 0.2f);
			}
			else if (roadType == RoadTypeEnum.RoadType.SE)
			{
				ShopPrefab.transform.position = new Vector3(ShopPositions[1].position.x,ShopPositions[1].position.y + offset,ShopPositions[1].position.z);
				impact.gameObject.transform.position = new Vector3(ShopPositions[1].position.x,ShopPositions[1].position.y + 0.1f,ShopPositions[1].position.z + 0.2f);
				smoke.gameObject.transform.position = new Vector3(ShopPositions[1].position.x,ShopPositions[1].position.y + 0.1f,ShopPositions[1].position.z + 0.2f);
			}
			else if (roadType == RoadTypeEnum.RoadType.NW)
			{
				ShopPrefab.transform.position = new Vector3(ShopPositions[2].position.x,ShopPositions[2].position.y + offset,ShopPositions[2].position.z);
				impact.gameObject.transform.position = new Vector3(ShopPositions[2].position.x,ShopPositions[2].position.y + 0.1f,ShopPositions[2].position.z + 0.2f);
				smoke.gameObject.transform.position = new Vector3(ShopPositions[2].position.x,ShopPositions[2].position.y + 0.1f,ShopPositions[2].position.z + 0.2f);
			}
			else if (roadType == RoadTypeEnum.RoadType.NS)
			{
				ShopPrefab.transform.position = new Vector3(ShopPositions[3].position.x,ShopPositions[3].position.y + offset,ShopPositions[3].position.z);
				impact.gameObject.transform.position = new Vector3(ShopPositions[3].position.x,ShopPositions[3].position.y + 0.1f,ShopPositions[3].position.z + 0.2f);
				smoke.gameObject.transform.position = new Vector3(ShopPositions[3].position.x,ShopPositions[3].position.y + 0.1f,ShopPositions[3].position.z + 0.2f);
			}
			else if (roadType == RoadTypeEnum.RoadType.EW)
			{
				ShopPrefab.transform.position = new Vector3(ShopPositions[4].position.x,ShopPositions[4].position.y + offset,ShopPositions[4].position.z);
				impact.gameObject.transform.position = new Vector3(ShopPositions[4].position.x,ShopPositions[4].position.y + 0.1f,ShopPositions[4].position.z + 0.2f);
				smoke.gameObject.transform.position = new Vector3(ShopPositions[4].position.x,ShopPositions[4].position.y + 0.1f,ShopPositions[4].position.z + 0.2f);
			}
			else if (roadType == RoadTypeEnum.RoadType.SW)
			{
				ShopPrefab.transform.position = new Vector3(ShopPositions[5].position.x,ShopPositions[5].position.y + offset,ShopPositions[5].position.z);
				impact.gameObject.transform.position = new Vector3(ShopPositions[5].position.x,ShopPositions[5].position.y + 0.1f,ShopPositions[5].position.z + 0.2f);
				smoke.gameObject.transform.position = new Vector3(ShopPositions[5].position.x,ShopPositions[5].position.y + 0.1f,ShopPositions[5].position.z + 0.2f);
			}
			
			// Subtracting the offset gives the ground spot. An anchor at y 2 with the 30 offset
			// puts the model at 32 and OriginalPos at y 2.
			OriginalPos = new Vector3 (ShopPrefab.transform.position.x,ShopPrefab.transform.position.y - offset,ShopPrefab.transform.position.z);
			
			// The drop runs only in 3D view; in 2D the shop is placed without the offset. Tiles
			// other than the selected one wait a random 0 to 1.5 s so several shops don't land
			// together.
			if (anim && DCSettings.instance.ViewMode3d){
			//Delay animation unless this is the selected tile
			float delay;
			if (GameController.instance.selectedTile != GetComponent<Tile>()){
					delay = Random.Range (0F,1.5F);
			}else{
					delay = 0;
			}
		
			StartCoroutine (Pause.instance.DropShopDelay(this,delay));
			}
			
			// In 2D, with no drop, the follow-up runs here: the score animation with argument 1 if
			// scored, otherwise a camera return after 0.5 s.
			if (DCSettings.instance.ViewMode3d){
				GetComponent<Tile>().ChangeTileMaterial("Zoomed",true);
			}else{
				GetComponent<Tile>().ChangeTileMaterial("Normal",true);
				if (ScoreControl.instance.scored){
					GUIInteractionControl.instance.ScoreHousesAnimation(1);
				}else{
					StartCoroutine (Pause.instance.ReturnCameraAfterSeconds(0.5f, false));
				}
			}
}
	
	public void DropShop (){
		Moving = true;
		// Moves down exactly the 30 units that SetShopPosition added, over 0.8 s, and lands on
		// OriginalPos.
		LeanTween.move(ShopPrefab,new Vector3(ShopPrefab.transform.position.x,ShopPrefab.transform.position.y - 30,ShopPrefab.transform.position.z),0.8F).setOnComplete(ShopPlaced);
	}
	
	void ShopPlaced (){	

if (GameController.instance.SFXEnabled) {
                    MasterAudio.PlaySound("crash");
                }
	
		StartParticles();
		// Squash and stretch, each step 0.1 s: Y scale goes 0.8, 1.2, 0.9, 1.15 and ends at 1.10,
		// matching the 1.1 set in SetShopPosition.
		LeanTween.scaleY(ShopPrefab,0.8F,0.1F).setOnComplete(bounceBack1);
	}
	
	void bounceBack1 (){
		LeanTween.scaleY(ShopPrefab,1.2F,0.1F).setOnComplete(bounceBack2);
	}
	
	void bounceBack2 (){
		Moving = false;
		LeanTween.scaleY(ShopPrefab,0.9F,0.1F).setOnComplete(bounceBack3);
		// In 3D the score animation starts mid-bounce with argument 0, unlike the argument 1 used
		// in the 2D path.
		if (ScoreControl.instance.scored){
			GUIInteractionControl.instance.ScoreHousesAnimation(0);
		}
	}
	
	void bounceBack3 (){
		LeanTween.scaleY(ShopPrefab,1.15F,0.1F).setOnComplete(bounceBack4);
	}
	
	void bounceBack4 (){
		LeanTween.scaleY(ShopPrefab,1.10F,0.1F);	
	}
	
	/// <summary>
	/// Stopping before Play restarts both effects from the beginning, even if they are still
	/// playing from an earlier landing.
	/// </summary>
	public void StartParticles (){
		impact.gameObject.SetActive(true);
		smoke.gameObject.SetActive(true);
		impact.Stop();
		smoke.Stop();
		impact.Play();
		smoke.Play ();
	}
}
