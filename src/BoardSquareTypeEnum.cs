/*
 * Names the five kinds of tile a board square can hold.
 */
using UnityEngine;
using BoardSquareType = BoardSquareTypeEnum.BoardSquareType;

public class BoardSquareTypeEnum : MonoBehaviour {
    public enum BoardSquareType {
				Hotel,
				Shop,
				Park,
				CenterPark,
				Taxi
	}
}
