/*
 * Keeps a scene-wide settings singleton whose 3D view flag is saved in PlayerPrefs under
 * "Viewmode", stored inverted: 0 means 3D, 1 means flat.
 */
using UnityEngine;

public class DCSettings : MonoBehaviour
{
		public static DCSettings instance;

		public bool showSixes;
		public bool m_ViewMode3d;

		public bool ViewMode3d {

				get { 
						// GetInt returns 0 for a missing key, so a fresh install reads as 3D. Any
						// other stored value leaves the field unchanged.
						if (PlayerPrefs.GetInt ("Viewmode") == 1)
								m_ViewMode3d = false;
						else if (PlayerPrefs.GetInt ("Viewmode") == 0)
								m_ViewMode3d = true;
						return m_ViewMode3d;					
				}
				set { 
						m_ViewMode3d = value;					
						if (!value)
								PlayerPrefs.SetInt ("Viewmode", 1);										
						else
								PlayerPrefs.SetInt ("Viewmode", 0);
				}
		}

		void Awake ()
		{
				instance = this;
		}
}
