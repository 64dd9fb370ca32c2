/*
 * Switches this object's material main texture between the taxi and no-taxi textures when either
 * method is called.
 */
using UnityEngine;

public class Taxi3dControl : MonoBehaviour
{

    public Texture TaxiTexture;
    public Texture NoTaxiTexture;
    public GameObject Taxi3d;

    public void ShowTaxiTexture()
    {
        renderer.material.mainTexture = TaxiTexture;
    }

    public void ShowNoTaxiTexture()
    {
        renderer.material.mainTexture = NoTaxiTexture;
    }

}
