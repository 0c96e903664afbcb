/*
 * Spins this object by an Euler rotation that grows with game time, optionally applied on top of
 * its starting local rotation.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour 
{
	public float velocity;
	public bool mantainOriginalRotation = false;
	public Vector3 rotationVector;
	private Transform trans;
	private Quaternion originalRotation;
	
	// Use this for initialization
	private void Start () 
	{
		trans = transform;	
		originalRotation = trans.localRotation;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// The angle is absolute, not accumulated: velocity 2 on (0,90,0) gives 180 degrees about y
		// at time 1.
		if (mantainOriginalRotation) trans.localRotation = originalRotation * Quaternion.Euler(rotationVector * velocity * Time.time);
		else trans.localRotation = Quaternion.Euler(rotationVector * velocity * Time.time);
	}
}
