/*
 * Animates the camera's projection matrix from its current value to a target over a given
 * duration, with the zoom button disabled meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatrixBlender : MonoBehaviour
{
		/// <summary>
		/// Each of the 16 elements is blended on its own: at time 0.5, elements of 2 and 6 give 4.
		/// Mathf.Lerp clamps time to 0..1.
		/// </summary>
		public static Matrix4x4 MatrixLerp (Matrix4x4 from, Matrix4x4 to, float time)
		{
				Matrix4x4 ret = new Matrix4x4 ();
				for (int i = 0; i < 16; i++) {
						ret [i] = Mathf.Lerp (from [i], to [i], time);
				}
				return ret;
		}


		IEnumerator LerpFromTo (Matrix4x4 src, Matrix4x4 dest, float duration, bool Tilt)
		{	
				ButtonControl.instance.DisableZoomButton ();			

				float startTime = Time.time;
				while (Time.time - startTime < duration) {
						camera.projectionMatrix = MatrixLerp (src, dest, (Time.time - startTime) / duration);
						yield return 1;
				}		
				ButtonControl.instance.EnableZoomButton ();			
				if (DCSettings.instance.ViewMode3d)
						Camera.main.GetComponent<CameraControl> ().Show3dBuildings ();
				else
						Camera.main.GetComponent<CameraControl> ().Hide3dBuildings ();
									
				// The loop stops while the fraction is still below 1, so this assignment snaps
				// exactly to dest.
				camera.projectionMatrix = dest;	
		}

		public Coroutine BlendToMatrix (Matrix4x4 targetMatrix, float duration, bool Tilt)
		{
				// A new blend starts from wherever an interrupted one left the matrix.
				StopAllCoroutines ();
				return StartCoroutine (LerpFromTo (camera.projectionMatrix, targetMatrix, duration, Tilt));

		}
}
