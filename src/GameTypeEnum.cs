/*
 * The three game modes: PassAndPlay, GameCenter and SinglePlayer.
 */
using UnityEngine;
using GameType = GameTypeEnum.GameType;

public class GameTypeEnum : MonoBehaviour {
    public enum GameType {
					PassAndPlay,
					GameCenter,
					SinglePlayer
	}
}
