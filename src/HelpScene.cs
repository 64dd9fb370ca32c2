/*
 * Handles the help screen's buttons. Exit goes back to the main menu, or clears GameController's
 * showHelp flag and loads the Loading scene. ShowOnlineRules opens the rules in a web view.
 */
using UnityEngine;

public class HelpScene : MonoBehaviour
{
    public Camera uiCamera;

    
    void Start ()
    {
    }

    public void Exit()
    {
        if(GameController.instance.showHelp == false)
            Application.LoadLevel("MainMenu");
        else
        {
            GameController.instance.showHelp = false;
            Application.LoadLevel("Loading");
        }
    }

    public void ShowOnlineRules()
    {
        EtceteraAndroid.showWebView("http://www.games-studio.example/s/Doodle_City_Rules_Web.pdf");
    }
}
