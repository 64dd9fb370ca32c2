/*
 * Shows scoring feedback on the scoreboard: hotel and shop score markers, the first-shop shield
 * and cross, fireworks, and resetting of saved single-player scores. Each highlight method takes
 * an index into its lists, so Shields, shopFirstScores and shopFirstScoresCrosses must line up by
 * index. With anim false a marker is simply switched on; with anim true it plays a sound when SFX
 * is enabled and animates in. The animated first-shop path chains a shield tween into EndScoring,
 * which hands off to a Pause coroutine.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class ScoreUIControl : MonoBehaviour
{
    public static ScoreUIControl instance;

    public List<GameObject> hotelScores;
    public List<GameObject> shopScores;
    public List<GameObject> shopFirstScores;
    public List<GameObject> shopFirstScoresCrosses;

    public ParticleSystem Firework;

    public List<UISprite> Shields;

    public TextMeshPro TaxiMultiplier;
    public Vector3 TaxiScoreOrigPos;
    public GameObject TaxiScoreEffect;

    public List<GameObject> AchievementTicks;

    public UILabel SinglePlayerHighScore;

    void Awake()
    {
        instance = this;
        Firework.gameObject.SetActive(false);
    }
    void Start()
    {
        Firework.gameObject.SetActive(false);
        TaxiScoreOrigPos = TaxiMultiplier.transform.position;
    }

    public void ResetSinglePlayerScores()
    {
        // Subscribes before showing the dialog so that the button click reaches the confirm
        // handler.
        EtceteraAndroidManager.alertButtonClickedEvent += ResetSinglePlayerScoresConfirm;
        EtceteraAndroid.showAlert("Reset", "Reset all single player scores?", "Confirm", "Cancel");
    }

    public void ResetSinglePlayerScoresConfirm(string text)
    {
        // Unsubscribes on any button, Cancel included, so later alerts do not rerun the reset.
        EtceteraAndroidManager.alertButtonClickedEvent -= ResetSinglePlayerScoresConfirm;

        // Only the button labelled Confirm sets the achievement and high-score keys to zero.
        if (text == "Confirm")
        {
            PlayerPrefs.SetInt("singlePlayerAchievement1", 0);
            PlayerPrefs.SetInt("singlePlayerAchievement1", 0);
            PlayerPrefs.SetInt("singlePlayerAchievement2", 0);
            PlayerPrefs.SetInt("singlePlayerAchievement3", 0);
            PlayerPrefs.SetInt("singlePlayerAchievement4", 0);
            PlayerPrefs.SetInt("singlePlayerAchievement5", 0);
            PlayerPrefs.SetInt("singlPlayerHighestScore", 0);
        }
    }

    public void HighLightHotelScore(int score, bool anim)
    {
        if (anim == false)
            hotelScores[score].SetActive(true);
        else
        {
            if (GameController.instance.SFXEnabled)
                MasterAudio.PlaySound("points");

            hotelScores[score].GetComponent<ScoreCrossControl>().AnimateIn();
        }

    }

    public void HighLightShopScore(int score, bool anim)
    {
        if (anim == false)
            shopScores[score].SetActive(true);
        else
        {
            if(GameController.instance.SFXEnabled)
                MasterAudio.PlaySound("points");
            
            shopScores[score].GetComponent<ScoreCrossControl>().AnimateIn();
        }
    }

    
    public  void HighLightFirstShopScore(int score, bool anim)
    {
        if (anim == false)
        {


        }
        else
        {
            DebugSettings.DebugLog("SHIELDS");
            
            // The shield is switched on at scale zero and grows to 2 over one second with a
            // bounce; the tween's completion calls EndScoring.
            Shields[score].gameObject.SetActive(true);
            Shields[score].gameObject.transform.localScale = new Vector3(0,0,0);
            // In 3D the camera idle value of 0.99 sits just under the one-second shield tween.
            if (DCSettings.instance.ViewMode3d == true)
                Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(.99f);
            LeanTween.scale(Shields[score].gameObject, new Vector3(2, 2, 2), 1f).setOnComplete(EndScoring).setEase(LeanTweenType.easeOutBounce);

            if(GameController.instance.SFXEnabled)
                MasterAudio.PlaySound("shield");

            StartCoroutine(Pause.instance.FireworkDelay(0f));
        }
        // Runs for both anim values: the first-shop marker is shown and its cross hidden.
        shopFirstScores[score].SetActive(true);
        shopFirstScoresCrosses[score].SetActive(false);
    }

    public void FireWorks()
    {
        Firework.gameObject.SetActive(true);
        Firework.Play();
    }

    public void EndScoring()
    {
        // The 1.29 idle value likewise sits just under the 1.3-second delay passed to
        // EndScoringDelay.
        if (DCSettings.instance.ViewMode3d == true)
            Camera.main.gameObject.GetComponent<CameraControl>().cameraIdle(1.29f);
        StartCoroutine(Pause.instance.EndScoringDelay(1.3f));
    }

    /// <summary>
    /// HighLightFirstShopScore hides this cross again for the same index.
    /// </summary>
    public void HighLightFirstShopScoreCross(int score)
    {
        shopFirstScoresCrosses[score].SetActive(true);
    }
    public void UnHighlightHotelScores()
    {
        foreach (var scores in hotelScores)
        {
            scores.SetActive(false);
        }
    }

    public void UnHighlightShopScores()
    {
        foreach (var scores in shopScores)
        {
            scores.SetActive(false);
        }
    }

    /// <summary>
    /// Clears both first-shop lists but leaves Shields as they are.
    /// </summary>
    public void UnHighlightFirstShopScores()
    {
        foreach (var scores in shopFirstScores)
        {
            scores.SetActive(false);
        }
        foreach (var scores in shopFirstScoresCrosses)
        {
            scores.SetActive(false);
        }
    }
}
