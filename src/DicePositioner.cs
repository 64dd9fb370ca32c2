/*
 * Tints this object's material by whether DiceInPlace holds any die, and turns the linked arrow on
 * or off to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class DicePositioner : MonoBehaviour {

    public List<Transform> diceSpots;

    public List<Die> DiceInPlace;

    public ArrowControl arrow;

    /// <summary>
    /// When false, an empty spot leaves the arrow in whatever state it was in.
    /// </summary>
    public bool arrowCheck = true;

    public void CheckForDieInPlace()
    {
        if (DiceInPlace.Count > 0)
        {
            // Both tints keep alpha at 0.5, so the spot stays half transparent whether or not a
            // die sits there.
            gameObject.renderer.material.color = new Color(1f, 1f, 1f, 0.5f);

            if (arrow)
            {
                arrow.Activate();
            }
        }
        else
        {
            gameObject.renderer.material.color = new Color(0.91f, 0.91f, 0.91f, 0.5f);
            if (arrowCheck && arrow)
            {
                arrow.Deactivate();
            }
        }
    }


}
