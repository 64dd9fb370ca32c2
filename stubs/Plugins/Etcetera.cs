// Stand-in for the Etcetera Android plug-in (phone dialogs, web view, review prompt): prints what the phone
// would show ("[alert] ...", "[prompt] ...", "[web] ADDRESS", "[review] ..."); the host answers the open
// dialog through EtceteraAndroidManager's events, or cancels it.
using System;

public static class EtceteraAndroid
{
    /// <summary>"alert" or "prompt" while a dialog waits for its answer, else null.</summary>
    public static string OpenDialog;
    public static string LastWebView;

    public static void showAlert(string title, string message, string positiveButton)
    {
        OpenDialog = "alert";
        Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "]");
    }

    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        OpenDialog = "alert";
        Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
    }

    public static void showAlertPrompt(string title, string message, string placeHolder, string text, string positiveButton, string negativeButton)
    {
        OpenDialog = "prompt";
        Console.WriteLine("[prompt] " + title + " " + message + " (" + text + ") [" + positiveButton + "] [" + negativeButton + "]");
    }

    public static void showWebView(string url)
    {
        LastWebView = url;
        Console.WriteLine("[web] " + url);
    }

    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
    {
        Console.WriteLine("[review] " + title + ": " + message);
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;
    public static event Action<string> promptFinishedWithTextEvent;

    /// <summary>The player's answer to the open dialog: the button pressed, or the text typed.</summary>
    public static void Answer(string text)
    {
        string dialog = EtceteraAndroid.OpenDialog;
        EtceteraAndroid.OpenDialog = null;
        if (dialog == "prompt") promptFinishedWithTextEvent?.Invoke(text);
        else alertButtonClickedEvent?.Invoke(text);
    }

    /// <summary>The open prompt's Cancel button: the dialog closes and no text reaches the game.</summary>
    public static void Cancel() { EtceteraAndroid.OpenDialog = null; }
}
