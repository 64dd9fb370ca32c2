/*
 * Switches this object's material main texture between the hotel and no-hotel textures when either
 * method is called.
 */
using UnityEngine;

public class Hotel3dControl : MonoBehaviour {


    public Texture HotelTexture;
    public Texture NoHotelTexture;
    
    public GameObject Hotel3d;

    public void ShowHotelTexture()
    {
        renderer.material.mainTexture = HotelTexture;
    }

    public void ShowNoHotelTexture()
    {
        renderer.material.mainTexture = NoHotelTexture;
    }
}
