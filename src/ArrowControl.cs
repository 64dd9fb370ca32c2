using UnityEngine;

/// <summary>
/// The arrow that points at a place to tap; shown and hidden with its object.
/// </summary>
public class ArrowControl : MonoBehaviour {

	public void Activate ()
	{
		gameObject.SetActive(true);
	}

	public void Deactivate ()
	{
		gameObject.SetActive(false);
	}
}
