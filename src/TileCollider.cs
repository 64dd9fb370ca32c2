/*
 * Unity component that stores one collider type value on its GameObject.
 */
using UnityEngine;
using System.Xml.Serialization;

public class TileCollider : MonoBehaviour {
    
    public ColliderEnum.ColliderType type;
	
}
