/*
 * Holds inspector references to one player's final-score labels and shield objects, with no
 * behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFinalScoreUI : MonoBehaviour {

    public UILabel PlayerName;
    public UILabel HotelScore;
    public UILabel ShopScore;
    public UILabel TaxiScore;
    public UILabel TotalScore;
    public UILabel TreeScore;
    public List<GameObject> ScoreShields;
	
}
