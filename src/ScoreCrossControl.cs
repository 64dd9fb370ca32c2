/*
 * Reveals a score cross with a particle effect and a rotation tween, then reports the added score
 * to GUIInteractionControl.
 */
using UnityEngine;

public class ScoreCrossControl : MonoBehaviour {


    public GameObject particles;

	void Start () {
		
	}
	
	public void AnimateIn () {
		
        particles.transform.position = transform.position;
        particles.SetActive(true);
        gameObject.SetActive(true);

		if(DCSettings.instance.ViewMode3d) Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(0.99f); //fix for camera issues

		// The tween reaches X rotation 0 after one second, and only then does CrossAdded hide the
		// particles and report the score.
		LeanTween.rotateX(gameObject, 0.0f, 1f).setOnComplete(CrossAdded);
		
	}
    void CrossAdded()
    {
        particles.SetActive(false);
        GUIInteractionControl.instance.ScoreAdded();
    }
}
