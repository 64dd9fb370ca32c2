/*
 * Routes taps on the main board's five show-sixes buttons to per-column toggles, and switches the
 * zoom button on or off. The tap handler sits on EasyTouch's static On_SimpleTap event and is
 * attached in Start and OnEnable and removed in OnDisable. The touchEnabled flag keeps it attached
 * at most once. ShowSixes flips one column flag in BoardController, swaps that button's texture
 * and scale tween, then has the board re-highlight its tiles.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour {
    public static ButtonControl instance;
	public GameObject sixToggle;
	public bool showSixes;
    public Texture2D ShowSixNormal;
    public Texture2D ShowSixReversed;
	/// <summary>
	/// True while the handler is attached; a second += on the static event would run ShowSixes
	/// twice per tap, turning the column back off.
	/// </summary>
	private bool touchEnabled;
    void Awake ()
    {
		instance  = this;
	}
	// Use this for initialization
	void Start ()
    {
        EnableTouch();
        EnableZoomButton();
        showSixes = !DCSettings.instance.showSixes;
	}

    void OnDisable()
    {
        DisableTouch();
    }

    void OnDisabled()
    {
        DisableTouch();
    }

    void OnEnable()
    {
        EnableTouch();
    }

    public void EnableTouch()
    {
        if(!touchEnabled)
        {
            EasyTouch.On_SimpleTap += HandleEasyTouchOn_SimpleTap;
            touchEnabled = true;
        }
    }

    public void DisableTouch()
    {
        if (touchEnabled)
        {
            EasyTouch.On_SimpleTap -= HandleEasyTouchOn_SimpleTap;
            touchEnabled = false;
        }
    }

    public void EnableZoomButton()
    {
        GUIInteractionControl.instance.viewModeButton.enabled = true;
    }

    public void DisableZoomButton()
    {
        GUIInteractionControl.instance.viewModeButton.enabled = false;
    }

    void ZoomChange(Gesture gesture)
    {
        Camera.main.GetComponent<CameraControl>().ZoomChange();
    }

	public void ShowSixes(int i)
	{
		DebugSettings.DebugLog("Show Sixes " + i);
        // Example: column 2 off becomes on, shows the reversed texture and stops its scale tween;
        // the next tap on it restores the normal texture and tween.
        if (BoardController.instance.ShowSixCol[i] == false)
        {
            BoardController.instance.ShowSixCol[i] = true;
            BoardController.instance.ShowSixesButtons[i].renderer.material.mainTexture = ShowSixReversed;
            BoardController.instance.ShowSixesButtons[i].GetComponent<TweenScale>().enabled = false;
        }
        else
        {
            BoardController.instance.ShowSixCol[i] = false;
            BoardController.instance.ShowSixesButtons[i].renderer.material.mainTexture = ShowSixNormal;
            BoardController.instance.ShowSixesButtons[i].GetComponent<TweenScale>().enabled = true;
                
		}
        // Runs after either branch, so the highlighted tiles always follow the new set of shown
        // columns.
        BoardController.instance.HighLightAndActivateTiles(true);
	}
	
	void HandleEasyTouchOn_SimpleTap (Gesture gesture)
    {
        // In any scene other than MainBoard every tap is ignored.
        if (Application.loadedLevelName == "MainBoard")
        {
            // Button index n calls ShowSixes(n) for n from 0 to 4; the menu sound plays first and
            // only when SFX is on.
            if (gesture.pickObject == BoardController.instance.ShowSixesButtons[0])
            {
                if (GameController.instance.SFXEnabled)
                    MasterAudio.PlaySound("menu");

                ShowSixes(0);
            }

            if (gesture.pickObject == BoardController.instance.ShowSixesButtons[1])
            {
                if (GameController.instance.SFXEnabled)
                    MasterAudio.PlaySound("menu");

                ShowSixes(1);
            }

            if (gesture.pickObject == BoardController.instance.ShowSixesButtons[2])
            {
                if (GameController.instance.SFXEnabled)
                    MasterAudio.PlaySound("menu");

                ShowSixes(2);
            }

            if (gesture.pickObject == BoardController.instance.ShowSixesButtons[3])
            {
                if (GameController.instance.SFXEnabled)
                    MasterAudio.PlaySound("menu");

                ShowSixes(3);
            }

            if (gesture.pickObject == BoardController.instance.ShowSixesButtons[4])
            {
                if (GameController.instance.SFXEnabled)
                    MasterAudio.PlaySound("menu");

                ShowSixes(4);
            }            
        }
	}
    
    public void ExitGame()
    {
        Application.LoadLevel("MainMenu");
    }
}
