/*
 * Component that holds a single public Count value.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	public int Count;
}
