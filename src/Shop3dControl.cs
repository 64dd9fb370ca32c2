/*
 * Switches this object's material main texture between the shop and no-shop textures when either
 * method is called.
 */
using UnityEngine;

public class Shop3dControl : MonoBehaviour {

    public Texture ShopTexture;
    public Texture NoShopTexture;
    public GameObject Shop3d;
    public GameObject house;

    public void ShowShopTexture()
    {
        renderer.material.mainTexture = ShopTexture;
    }

    public void ShowNoShopTexture()
    {
        renderer.material.mainTexture = NoShopTexture;
    }
}
