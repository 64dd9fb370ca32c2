/*
 * Caches the Reporter on the same object in Awake and hands every OnGUI pass to its drawing
 * method.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	
	Reporter reporter;
	
	void Awake()
	{
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	void OnGUI()
	{
		reporter.OnGUIDraw();	
	}
}
