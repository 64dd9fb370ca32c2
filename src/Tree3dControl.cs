/*
 * Shows one tree as a textured 2D graphic or as a 3D model with trunk, and keeps a checked state
 * that appears as a black model in 3D or a cross in 2D.
 */
using UnityEngine;

public class Tree3dControl : MonoBehaviour {
	
	public GameObject Tree2d;
	public GameObject Tree3d;
	public GameObject Tree3dTrunk;

	public Texture Tree2dNoFlag;
	public Texture Tree2dFlag;

	public GameObject Cross;

	public bool TreeFlag;

	public bool Checked;

	// Use this for initialization
	void Start () 
	{
		// The flag or no-flag texture is chosen once, at start.
		if (TreeFlag)
			Tree2d.renderer.material.mainTexture = Tree2dFlag; 
		else
			Tree2d.renderer.material.mainTexture = Tree2dNoFlag; 
	}

	public void TreeChecked(bool anim)
	{
		DebugSettings.DebugLog("Blacking out tree");

        SetTreeSelected(anim);

	}
	
	public void TreeUnChecked()
	{
		SetTreeUnSelected();
	}
	
	//Show 2d graphic, hide 3D model and trunk
	public void ShowTree2d()
	{
		Tree3d.SetActive(false);
		Tree3dTrunk.SetActive(false);
		
		Tree2d.SetActive(true);
		// Switching views reapplies the checked look without animation so it suits the new mode.
		if (Checked)
			SetTreeSelected(false);
		else
			SetTreeUnSelected();
	}
	
	//Show 3D model and trunk, hide 2d graphic and cross
	public void ShowTree3d()
	{
		Tree3d.SetActive(true);
		Tree3dTrunk.SetActive(true);

		Cross.SetActive(false);
		Tree2d.SetActive(false);
		if (Checked)
			SetTreeSelected(false);
		else
			SetTreeUnSelected();
	}
	 
	private void SetTreeSelected(bool anim)
	{
		Checked = true;
		//Set TreeModel renderer to black
		if (DCSettings.instance.ViewMode3d)
		{
			if (anim)
				LeanTween.color(Tree3d, Color.black, 1.0f);
			else
				Tree3d.renderer.materials[0].color = Color.black;
		}
		else
			Cross.SetActive(true);
	}
	
	private void SetTreeUnSelected()
	{
		Checked = false;
		// Cancelling first keeps a running fade to black from overwriting the green set below.
		LeanTween.cancel(Tree3d);
		if (DCSettings.instance.ViewMode3d)
			Tree3d.renderer.materials[0].color = Color.green;
		else
			Cross.SetActive(false);
	}
}
