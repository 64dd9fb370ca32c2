/*
 * Provides a singleton of delayed-action coroutines. Each one waits the given number of seconds of
 * scaled game time, then calls a single method on a camera controller, tile, prefab, UI controller
 * or scoring control. Callers must run them through StartCoroutine; calling one of these methods
 * alone only creates the iterator and does nothing.
 */
using UnityEngine;
using System.Collections;

public class Pause : MonoBehaviour
{

		public static Pause instance;

		void Awake ()
		{
				instance = this;
		}

		/// <summary>
		/// The wait runs on scaled time, so while Time.timeScale is 0 touch never comes back.
		/// </summary>
		public IEnumerator ResumeTouchAfterSeconds (float time)
		{
				yield return new WaitForSeconds (time);		
				TileInteractionControl.instance.EnableTouch ();
		}

		/// <summary>
		/// unZoom is passed unchanged to ReturnToOrigin.
		/// </summary>
		public IEnumerator ReturnCameraAfterSeconds (float time, bool unZoom)
		{
				yield return new WaitForSeconds (time);		
				Camera.main.gameObject.GetComponent<CameraControl> ().ReturnToOrigin (unZoom);			
		}

		public IEnumerator CameraZoomed (float time)
		{
				yield return new WaitForSeconds (time);		
				Camera.main.gameObject.GetComponent<CameraControl> ().CameraZoomed ();
		}

		public IEnumerator AtHotelScoring (float time)
		{
				yield return new WaitForSeconds (time);		
				Camera.main.gameObject.GetComponent<CameraControl> ().CameraMovedToHotelScorePos ();
		}

		public IEnumerator AtRoadScorePosition (float time)
		{
				yield return new WaitForSeconds (time);		
				Camera.main.gameObject.GetComponent<CameraControl> ().CameraMovedToRoadScorePos ();
		}

		public IEnumerator StartTaxiParticlesAfterSeconds (TaxiTilePrefab taxiTilePrefab, float time, ParticleSystem impact, ParticleSystem smoke)
		{
				yield return new WaitForSeconds (time);		
				taxiTilePrefab.StartParticles (impact, smoke);
		}

		/// <summary>
		/// In 3D view every tile goes back to Normal. In flat view only road tiles do, and all
		/// other tiles fade. The view mode is read when the wait ends, not when the coroutine
		/// starts.
		/// </summary>
		public IEnumerator RemoveBuildingsAfterSeconds (float time)
		{
				yield return new WaitForSeconds (time);		
				foreach (Tile tile in GameController.instance.currentTiles) {
						if (DCSettings.instance.ViewMode3d) {
								tile.ChangeTileState ("Normal", true);
						} else {
								if (tile.currentTileData.road == true) {
										tile.ChangeTileState ("Normal", true);
								} else {
										tile.ChangeTileState ("Fade", true);
								}
						}
				}
		}


		/// <summary>
		/// The Drop delays here differ only in which prefab method fires. The target is captured
		/// when the coroutine starts, so it must still exist when the wait ends.
		/// </summary>
		public IEnumerator DropHouseDelay (HouseControl houseControl, float time)
		{
				yield return new WaitForSeconds (time);		
				houseControl.DropHouse ();
		}

		public IEnumerator DropHotelDelay (HotelTilePrefab hotelTilePrefab, float time)
		{
				yield return new WaitForSeconds (time);		
				hotelTilePrefab.DropHotel ();
		}

		public IEnumerator DropTaxiStandDelay (TaxiTilePrefab taxiTilePrefab, float time)
		{
				yield return new WaitForSeconds (time);		
				taxiTilePrefab.DropTaxiStand ();
		}

		public IEnumerator DropShopDelay (ShopTilePrefab shopTilePrefab, float time)
		{
				yield return new WaitForSeconds (time);		
				shopTilePrefab.DropShop ();
		}

		/// <summary>
		/// The current road, the previous road and the first flag are forwarded to ScoreNextRoad
		/// without change.
		/// </summary>
		public IEnumerator RoadScoreDelay (float time, RoadControl roadControl, RoadControl roadControlPrev, bool first)
		{
				yield return new WaitForSeconds (time);		
				GUIInteractionControl.instance.ScoreNextRoad (roadControl, roadControlPrev, first);
		}

		/// <summary>
		/// taxiPrefab and index i are passed through unchanged to TaxiDrop.
		/// </summary>
		public IEnumerator DropTaxiRandomizer (TaxiTilePrefab taxiTilePrefab, float time, GameObject taxiPrefab, int i)
		{
				yield return new WaitForSeconds (time);		
				taxiTilePrefab.TaxiDrop (taxiPrefab, i);
	
		}

		/// <summary>
		/// houseControl is captured at start and must still exist when ScoreHouse fires.
		/// </summary>
		public IEnumerator ScoreHouseDelay (HouseControl houseControl, float time)
		{
				yield return new WaitForSeconds (time);		
				houseControl.ScoreHouse ();
		}

		public IEnumerator EndScoringDelay (float time)
		{
				yield return new WaitForSeconds (time);		
				GUIInteractionControl.instance.EndScoring ();
		}


		public IEnumerator FireworkDelay (float time)
		{
				yield return new WaitForSeconds (time);		
				ScoreUIControl.instance.FireWorks ();
		}
	
        /// <summary>
        /// The effect's GameObject is deactivated rather than destroyed, so it can be shown again
        /// by reactivating it.
        /// </summary>
        public IEnumerator HideTaxiScoreEffect(float time)
        {
            yield return new WaitForSeconds(time);
            ScoreUIControl.instance.TaxiScoreEffect.gameObject.SetActive(false);
        }

}
