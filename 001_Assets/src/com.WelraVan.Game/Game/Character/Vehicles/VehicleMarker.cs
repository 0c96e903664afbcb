/*
 * Spins the cylinder 50 degrees per second, holding a 270-degree X tilt.
 */
using UnityEngine;

public class VehicleMarker : MonoBehaviour {
	public GameObject cylinder;
	void Start () {
		
	}
	void Update () {
		cylinder.transform.rotation = Quaternion.Euler( new Vector3(270, 0, Time.time * 50));
	}
}
