using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds references to a character's visual parts. It has no behaviour of its own.
/// </summary>
public class PlayerDummy : MonoBehaviour {
	public GameObject snowboard; // players
	public GameObject shadow; // players
	public GameObject body; // players, set hideflag on this would not make shadow/scarf move along with character, so this is used to set systemutility.SetLayer() instead
	public Transform weaponParent;
	public GameObject scarf; // players & weapon/pet which has scarf/ no need implement for others
	public Transform shadowFromPoint;
	public List<GameObject> scarfConflicted;
	public string playerNameSubtext;

}
