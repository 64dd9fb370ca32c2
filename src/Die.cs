/*
 * Represents one six-sided die that picks a face, records it in the shared game data held by
 * GameController and animates a spin to that face. A face comes from the debug choices, from a
 * roll that leaves out value 6 on the first turn, or from a full 1–6 roll. RandomSpin snaps to the
 * face, tweens through extra full turns for one second and then raises the static OnRollComplete
 * event with this die. Taken and unTake mark the die's DiceInfo and the controller's per-round
 * flag.
 */
using UnityEngine;

public class Die : MonoBehaviour 
{
	public string dieName;
	public bool inGame;
    private DiceEnum.DiceSide _currentDiceSide;
    public DiceInfo diceInfo;
	public Vector3 originalPosition;

	public delegate void RollAction(Die die);
	/// <summary>
	/// Static, so one subscriber hears every die; the die that finished is passed as the argument.
	/// </summary>
	public static event RollAction OnRollComplete;


	// Use this for initialization
	void Start () 
	{
		originalPosition = transform.position;
	}

    public void reset()
    {
        gameObject.SetActive(false);
		inGame = false;
    }

	/// <summary>
	/// Maps each face to the Euler angles that turn it upward; any other value falls back to zero,
	/// the same as face five.
	/// </summary>
	Vector3 GetDieRotation(DiceEnum.DiceSide diceSide)
	{
		if(diceSide == DiceEnum.DiceSide.one) return new Vector3(-90, 0, 0);
		else if(diceSide == DiceEnum.DiceSide.two) return new Vector3(0, -90, 180);
		else if(diceSide == DiceEnum.DiceSide.three) return new Vector3(0, -90, -90);
		else if(diceSide == DiceEnum.DiceSide.four) return new Vector3(0, 90, 90);
		else if(diceSide == DiceEnum.DiceSide.five) return new Vector3(0, 0, 0);
		else if(diceSide == DiceEnum.DiceSide.six) return new Vector3(90, 0, 0);
		else return new Vector3(0, 0, 0);
	}

    void ShowSide(DiceEnum.DiceSide diceSide)
    {
        _currentDiceSide = diceSide;

        // Setting the rotation directly snaps the die to the face with no animation.
        gameObject.transform.rotation = Quaternion.Euler(GetDieRotation(diceSide).x, GetDieRotation(diceSide).y, GetDieRotation(diceSide).z);
    }

    public DiceEnum.DiceSide currentDiceSide
    {
        get { return _currentDiceSide; }
        set
        {
            _currentDiceSide = value;
            ShowSide(value);
        }
    }

    /// <summary>
    /// Rolls white die i and writes the face into WhiteDice[i], so i must be a valid index there.
    /// </summary>
    public void showRandomSide (int i)
	{



        int randomSide;
        if (DebugSettings.instance.ChooseDice)
        {
            // Debug index 0 belongs to the blue die, so white die i reads entry i + 1.
            randomSide = (int)DebugSettings.instance.dice[i + 1];
        }
        else if (GameController.instance.firstTurn && PlayerPrefs.GetInt("whiteSix") == 0) {
			//define valid random faces (remove 6)
			randomSide = Random.Range(1, 6);
		}
		else
        {
            // Random.Range with ints excludes its maximum, so this yields 1–6 while Range(1, 6)
            // above yields 1–5.
            randomSide = Random.Range(1, 7);
        }


        DiceEnum.DiceSide selectedSide = (DiceEnum.DiceSide)randomSide;
        GameController.instance.gameData.diceState.WhiteDice[i].face = selectedSide;
        RandomSpin(selectedSide);

    }

	/// <summary>
	/// Blue-die variant of the roll above; it uses debug entry 0, the "blueSix" pref and
	/// blueDieFace.
	/// </summary>
	public void showRandomSide ()
	{
		
		int randomSide;
		if (DebugSettings.instance.ChooseDice) 
		{
			randomSide = (int)DebugSettings.instance.dice[0];
		}
		else if (GameController.instance.firstTurn && PlayerPrefs.GetInt("blueSix") == 0) 
		{
			//define valid random faces (remove 6)
			randomSide = Random.Range(1, 6);
		}
		else
		{
			randomSide = Random.Range(1, 7);
		}
		
		
		DiceEnum.DiceSide selectedSide = (DiceEnum.DiceSide)randomSide;
		GameController.instance.gameData.diceState.blueDieFace = selectedSide;
		RandomSpin(selectedSide);
		
	}

    void RollComplete()
    {
        OnRollComplete.Invoke(this);
    }

    /// <summary>
    /// Snaps to the target face first, then tweens from there.
    /// </summary>
    void RandomSpin(DiceEnum.DiceSide newDiceSide)
    {
        currentDiceSide = newDiceSide;

		// Adding 1440, 2160 and 2880 degrees is a whole number of turns on each axis, so the die
		// spins visibly yet stops on the face it already shows; e.g. face one ends at (-90 + 1440,
		// 2160, 2880), which looks like (-90, 0, 0).
		LeanTween.rotate(gameObject, GetDieRotation(newDiceSide)+new Vector3(360*4, 360*6, 360*8), 1f).setOnComplete(() => RollComplete());

    }

	/// <summary>
	/// Owner is the player whose dice turn it is; only a take with player true sets the round flag.
	/// </summary>
	public void Taken(bool player)
	{
		diceInfo.taken = true;
		diceInfo.owner = GameController.instance.GetCurrentPlayer().playerId;
		if(player) GameController.instance.dieTakenThisRound = true;
	}

	/// <summary>
	/// Clears the round flag but leaves owner unchanged.
	/// </summary>
	public void unTake()
	{
		diceInfo.taken = false;
		GameController.instance.dieTakenThisRound = false;
	}
	
}
