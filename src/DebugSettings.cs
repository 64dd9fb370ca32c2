/*
 * Holds debug switches set in the inspector behind a static singleton; DebugLog prints only in a
 * development build with the log switch on.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugSettings : MonoBehaviour
{
		public static DebugSettings instance;

		public bool iPhone5Test;
		public bool iPadTest;
		public bool iP4Test;
		public bool AlwaysLoad;
		public bool AllHousesChecked;
		public bool TreesPreMarked;
		public bool AllTiles;
		public bool log;
		public bool ChooseDice;
		public List<DiceEnum.DiceSide> dice;
		public int gameEndTrees = 7; 
		public int passAndPlayPlayers;


		void Awake ()
		{
				instance = this;
		}

  
		/// <summary>
		/// In a debug build this dereferences instance, so a DebugSettings object must have run
		/// Awake before the first call.
		/// </summary>
		public static void DebugLog (string text)
		{
				if (Debug.isDebugBuild)
						if (instance.log)
								MonoBehaviour.print (text);
		}


}
