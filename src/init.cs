/*
 * Boot object that survives scene loads, sets quality level 3, then opens MainMenu.
 */
using UnityEngine;

public class init : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
        QualitySettings.SetQualityLevel(3);
		Application.LoadLevel("MainMenu");
	}
}
