/*
 * Holds the offsets VehicleBird adds to a track waypoint when placing the bird.
 */
using UnityEngine;

public class VehicleBirdAnimationSample : MonoBehaviour 
{
	public float lateralDistance;
	public float forwardDistance;
	public float heightDistance;
}
