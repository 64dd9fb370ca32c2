/*
 * Keeps the blue die and the white dice in step with the saved dice state and moves them around
 * the board. GenerateDice rebuilds currentDice from a pool, parks taken dice off the board at x
 * -30 and lights the owners' score icons. spinAllDice starts a roll, and the static
 * Die.OnRollComplete event reports back, with only the blue die's completion moving the turn on.
 * MoveWhitesToPosition sorts the untaken whites onto six face rows, and ChooseDie later takes the
 * first die of a row into takenDie for SendDieToPlayer.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class DiceControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other objects can reach it from their Start.
    /// </summary>
    public static DiceControl instance;
    public Die blueDie;
    /// <summary>
    /// Fixed set of white die objects. SetCurrentDice uses indices 0 to DiceNumber inclusive, so
    /// the pool needs DiceNumber + 1 entries.
    /// </summary>
    public List<Die> dicePool;
    public List<Die> currentDice;
    /// <summary>
    /// Filled once, on the first GenerateDice, with each current die's start position; ResetDice
    /// moves dice back to these by index.
    /// </summary>
    public List<Vector3> OriginalDicePositions;
    public Vector3 blueDieOriginalPosition;
    /// <summary>
    /// Set by ChooseDie, then acted on by the press methods and SendDieToPlayer, so ChooseDie must
    /// run first.
    /// </summary>
    public Die takenDie;

    private void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        blueDieOriginalPosition = blueDie.gameObject.transform.position;
        // The event is static, so roll completions from every die arrive here.
        Die.OnRollComplete += HandleOnRollComplete;
    }



    /// <summary>
    /// A six starts the six path and places smog on the picked tile; any other face takes the all
    /// path, which clears smog.
    /// </summary>
    public void DicePress(GameObject go){

        Die die = go.GetComponent<Die>();
        DebugSettings.DebugLog ("Press Die : " + die.currentDiceSide);
        if(die.currentDiceSide == DiceEnum.DiceSide.six){
            DicePressSix(true);
            SmogControl.instance.CreateSmogAt (TileInteractionControl.instance.pickObject);
        } else {
            DicePressAll(true);
        }

    }

    public void DicePressSix(bool choice)
    {
        DebugSettings.DebugLog ("Dice press six");
        // Both press methods act only when the player shown on screen is the one whose dice these
        // are.
        if (GameController.instance.showingPlayer.playerId == GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerId) {
            BoardController.instance.SixTaken ();
            TileInteractionControl.instance.ZoomToTile ();
            takenDie.Taken (true);
        }
    }

    public void DicePressAll(bool choice){
        DebugSettings.DebugLog ("Dice press all");
        if (GameController.instance.showingPlayer.playerId == GameController.instance.GetPlayer(GameController.instance.gameData.currentDicePlayer).playerId) {
            
            // Every smog is removed before zooming, unlike the six path, which keeps it.
            SmogControl.instance.DestroyAllSmog ();
            TileInteractionControl.instance.ZoomToTile ();
            takenDie.Taken (true);
        }
    }

    /// <summary>
    /// Rebuilds currentDice in order, copying each saved WhiteDice entry into its pool die. The
    /// loop is inclusive, so a DiceNumber of 3 gives four dice, indices 0 to 3.
    /// </summary>
    public void SetCurrentDice()
    {
        currentDice = new List<Die>();
        for (int i = 0; i <= GameController.instance.gameData.diceState.DiceNumber; i++)
        {
            dicePool[i].diceInfo = GameController.instance.gameData.diceState.WhiteDice[i];

            currentDice.Add(dicePool[i]);
			currentDice[i].currentDiceSide = GameController.instance.gameData.diceState.WhiteDice[i].face;

        }
       
    }

    public void GenerateDice()
    {
		DebugSettings.DebugLog ("Generate Dice " + GameController.instance.isRollTurn() + " " + GameController.instance.diceRolledThisTurn);
        foreach (Die d in dicePool)
        {
            d.reset();
        }
        bool first = false;
        SetCurrentDice();

        // An empty list marks the first call. Start positions are recorded only then, so later
        // calls keep the first layout.
        if(OriginalDicePositions.Count == 0)
        {
            OriginalDicePositions = new List<Vector3>();
            first = true;
        }
        foreach(Die d in currentDice)
        {
            if(first){
                OriginalDicePositions.Add(d.gameObject.transform.position);
            }
            d.gameObject.SetActive(true); 
            d.inGame = true;
            if(d.diceInfo.taken){
                
                DebugSettings.DebugLog ("DieTaken");
                d.transform.position = new Vector3(-30,0,0);
                int pId = 0;
                // pId is the owner's place in PlayerIds, and the face minus one picks the icon, so
                // face four owned by the second player lights ScoreWhiteDice[1][3].
                foreach(string playerId in GUIInteractionControl.instance.PlayerIds){
                    if(playerId == d.diceInfo.owner){
                        GUIInteractionControl.instance.ScoreWhiteDice[pId][(int)d.diceInfo.face - 1].SetActive(true);
                    }
                    pId++;
                }
            }

        }

        blueDie.currentDiceSide = GameController.instance.gameData.diceState.blueDieFace;
        // If this isn't a roll turn, or the dice were already rolled, the layout is restored
        // without animation and marked rolled, and the current player's blue icon is lit.
        if (!GameController.instance.isRollTurn () || GameController.instance.diceRolledThisTurn) {
            instance.MoveBlueToPosition((int)blueDie.currentDiceSide, false);
            instance.MoveWhitesToPosition(false);
            GameController.instance.gameData.diceState.rolled = true;
            int pId = 0;
            foreach(string playerId in GUIInteractionControl.instance.PlayerIds){
                    if(playerId == GameController.instance.gameData.players[GameController.instance.gameData.currentPlayer].playerId){
                        GUIInteractionControl.instance.ScoreBlueDice[pId][(int)GameController.instance.gameData.diceState.blueDieFace - 1].SetActive(true);
                    }
                    pId++;
                }
        }
        
    }

    /// <summary>
    /// Only the blue die's completion moves the turn on; white dice completing are ignored.
    /// </summary>
    void HandleOnRollComplete(Die die)
    {
        if (die.dieName == "BlueDie")
        {
            TurnControl.instance.DiceRolled();
        }
    }

    public void spinAllDice()
    {
        if (GameController.instance.SFXEnabled)
        {
        	MasterAudio.PlaySound("dice");
        }
       
        // Every white die is freed before the roll, so a roll starts with no die taken.
        foreach (Die d in currentDice)
        {
            d.diceInfo.taken = false;
        }
        DebugSettings.DebugLog ("Rolling dice");
        
       blueDie.showRandomSide();
       int i = 0;
       foreach (Die d in currentDice)
       {
           // Each die is passed its index in currentDice.
           d.showRandomSide(i);
        i++;
		}
    }

    public void RemoveDice()
    {
        foreach (Die d in currentDice)
        {
            d.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the shown faces back into the saved state. Inactive dice keep their stored face but
    /// still advance i, so indices stay aligned with WhiteDice.
    /// </summary>
    public void CheckDiceValues(){

        GameController.instance.gameData.diceState.blueDieFace = blueDie.currentDiceSide;
        if(GameController.instance.gameData.diceState.blueDieFace == DiceEnum.DiceSide.six){ TutorialControl.instance.ShowBlueSixTutorial(); }

        
        int i = 0;
        foreach (Die d in currentDice)
        {
            if(d.gameObject.activeSelf){
                GameController.instance.gameData.diceState.WhiteDice[i].face = d.currentDiceSide;
                if(d.currentDiceSide == DiceEnum.DiceSide.six){  TutorialControl.instance.ShowWhiteSixTutorial();   }
            }
            i++;
        }
        TutorialControl.instance.ShowFirstTurnTutorial();
    }

    /// <summary>
    /// Completion callback of the animated blue move; it saves the game state and then calls the
    /// board highlighter.
    /// </summary>
    public void BlueInPosition()
    {
        SaveGameData.instance.SaveGameState();
        BoardController.instance.HighLightAndActivateTiles(false);
    }

    /// <summary>
    /// pos is a face value from 1 to 6 and indexes BoardBlueDice at pos - 1. Only the animated path
    /// ends in BlueInPosition.
    /// </summary>
    public void MoveBlueToPosition(int pos, bool animate)
    {
        if (animate)
        {
            LeanTween.move(blueDie.gameObject, new Vector3(GUIInteractionControl.instance.BoardBlueDice[pos - 1].transform.position.x, .5f, GUIInteractionControl.instance.BoardBlueDice[pos - 1].transform.position.z), 1f).setOnComplete(BlueInPosition);
        }
        else
        {
            blueDie.gameObject.transform.position = new Vector3(GUIInteractionControl.instance.BoardBlueDice[pos - 1].transform.position.x, .5f, GUIInteractionControl.instance.BoardBlueDice[pos - 1].transform.position.z);
        }
    }

    
    

    /// <summary>
    /// Lays out the untaken whites by face, with one counter per face in diceCount. The first die
    /// on a row goes to spot 0 at 1.3 scale; later ones go to spots 1, 2 and on at 0.4 scale. For
    /// example, faces 3, 3, 5 put the first three at spot 0 large, the second three at spot 1 small
    /// and the five at spot 0 large. The DiceInPlace lists are rebuilt from scratch, then each row
    /// checks itself.
    /// </summary>
    public void MoveWhitesToPosition(bool animate)
    {
        DebugSettings.DebugLog ("Moving Whites to position");
        List<int> diceCount = new List<int>(); diceCount.Add(0); diceCount.Add(0); diceCount.Add(0); diceCount.Add(0); diceCount.Add(0); diceCount.Add(0);
        GUIInteractionControl.instance.BoardWhiteDice[0].DiceInPlace = new List<Die>();
        GUIInteractionControl.instance.BoardWhiteDice[1].DiceInPlace = new List<Die>();
        GUIInteractionControl.instance.BoardWhiteDice[2].DiceInPlace = new List<Die>();
        GUIInteractionControl.instance.BoardWhiteDice[3].DiceInPlace = new List<Die>();
        GUIInteractionControl.instance.BoardWhiteDice[4].DiceInPlace = new List<Die>();
        GUIInteractionControl.instance.BoardWhiteDice[5].DiceInPlace = new List<Die>();
        Vector3 newPosition = new Vector3(0f,0f,0f);
        foreach (Die d in currentDice)
        {
            DebugSettings.DebugLog ("Moving" + d.currentDiceSide + " to position");
            // The spot is read for every die, but the counter only advances for untaken dice.
            newPosition = GUIInteractionControl.instance.BoardWhiteDice[(int)d.currentDiceSide - 1].diceSpots[diceCount[(int)d.currentDiceSide - 1]].position;
            if(!d.diceInfo.taken){
                GUIInteractionControl.instance.BoardWhiteDice[(int)d.currentDiceSide - 1].DiceInPlace.Add(d);
                if (animate)
                {   if(diceCount[(int)d.currentDiceSide - 1] >0){
                        LeanTween.scale (d.gameObject, new Vector3(.4f,.4f,.4f), 1f);
                    } else {
                        LeanTween.scale (d.gameObject, new Vector3(1.30f,1.30f,1.30f), 1f);
                    }
                    if(!d.diceInfo.taken){
                        LeanTween.move(d.gameObject, new Vector3(newPosition.x, .5f, newPosition.z), 1f);
                        
                    } else {
                        LeanTween.move(d.gameObject, new Vector3(-30, .5f, 0), 1f);
                        LeanTween.scale (d.gameObject, new Vector3(1.30f,1.30f,1.30f), 1f);
                    }
                }
                else
                {
                    // Without animation the scale still tweens over one second; only the position
                    // is set at once.
                    if(diceCount[(int)d.currentDiceSide - 1] >0){
                        LeanTween.scale (d.gameObject, new Vector3(.4f,.4f,.4f), 1f);
                    } else {
                        LeanTween.scale (d.gameObject, new Vector3(1.30f,1.30f,1.30f), 1f);
                    }
                    if(!d.diceInfo.taken){
                        d.gameObject.transform.position = new Vector3(newPosition.x, .5f, newPosition.z);
                        
                    } else {
                        d.gameObject.transform.position = new Vector3(-30, .5f, 0);
                        d.gameObject.transform.localScale = new Vector3(1.30f,1.30f,1.30f);
                    }
                }
            diceCount[(int)d.currentDiceSide - 1]++;
			}

        }
        foreach(DicePositioner dp in  GUIInteractionControl.instance.BoardWhiteDice){
        	dp.CheckForDieInPlace();
        }
    }

    /// <summary>
    /// Clears taken on every current die and tweens the blue and white dice back to their recorded
    /// start positions. OriginalDicePositions needs an entry for each current die.
    /// </summary>
    public void ResetDice()
    {
        LeanTween.move(blueDie.gameObject, blueDieOriginalPosition, 1f);
        int i = 0;
        foreach (Die d in currentDice)
        {
            d.diceInfo.taken = false;
            LeanTween.scale(d.gameObject, new Vector3(1.30f, 1.30f, 1.30f), 1f);
            LeanTween.move(d.gameObject, OriginalDicePositions[i], 1f);
            i++;
        }
    }

	/// <summary>
	/// Takes the first die of the row matching the picked tile's row if that row has a die and the
	/// tile's column isn't showing a six. Otherwise it takes the first die of the six row, index 5.
	/// The die moves 2 left of and 2 ahead of the tile and 0.5 up, at half size.
	/// </summary>
	public void ChooseDie(){
        
		if(GUIInteractionControl.instance.BoardWhiteDice[TileInteractionControl.instance.pickObject.row-1].DiceInPlace.Count > 0 && !BoardController.instance.ShowSixCol [TileInteractionControl.instance.pickObject.column - 1]) {
			LeanTween.move (GUIInteractionControl.instance.BoardWhiteDice [TileInteractionControl.instance.pickObject.row - 1].DiceInPlace [0].gameObject, new Vector3 (TileInteractionControl.instance.pickObject.transform.position.x - 2, TileInteractionControl.instance.pickObject.transform.position.y+.5f, TileInteractionControl.instance.pickObject.transform.position.z + 2), 1f);
			LeanTween.scale (GUIInteractionControl.instance.BoardWhiteDice [TileInteractionControl.instance.pickObject.row - 1].DiceInPlace [0].gameObject, new Vector3 (.5f, .5f, .5f), 1f);
            takenDie = GUIInteractionControl.instance.BoardWhiteDice [TileInteractionControl.instance.pickObject.row - 1].DiceInPlace [0];
            instance.DicePressAll(false);
		} else {
			LeanTween.move (GUIInteractionControl.instance.BoardWhiteDice [5].DiceInPlace [0].gameObject, new Vector3 (TileInteractionControl.instance.pickObject.transform.position.x - 2, TileInteractionControl.instance.pickObject.transform.position.y+.5f, TileInteractionControl.instance.pickObject.transform.position.z + 2), 1f);
			LeanTween.scale (GUIInteractionControl.instance.BoardWhiteDice [5].DiceInPlace [0].gameObject, new Vector3 (.5f, .5f, .5f), 1f);
            takenDie = GUIInteractionControl.instance.BoardWhiteDice [5].DiceInPlace [0];
            instance.DicePressSix(false);
		}
	}
	
	public void SendDieToPlayer(){
        // The owner is set before the icon loop, so the loop's match finds the current player.
        takenDie.diceInfo.owner = GameController.instance.GetCurrentPlayer().playerId;
        DebugSettings.DebugLog("Sending Die to player" + takenDie.diceInfo.owner);
        int pId = 0;
        foreach(string playerId in GUIInteractionControl.instance.PlayerIds){
            
            if(playerId == takenDie.diceInfo.owner){
                GUIInteractionControl.instance.ScoreWhiteDice[pId][(int)takenDie.diceInfo.face - 1].SetActive(true);
            }
            pId++;
        }
        // Parks the die off the board at x -30, then lays out the other whites again.
        LeanTween.move (takenDie.gameObject, new Vector3 (-30, 0, 0), 1f);

        MoveWhitesToPosition(true);
    }
}
