/*
 * Activates the assigned arrow when the object starts.
 */
using UnityEngine;

public class SixTreeButton : MonoBehaviour
{

    public ArrowControl arrow;
    public bool arrowCheck = true; 

    void Start()
    {
        arrow.Activate();
    }


}
