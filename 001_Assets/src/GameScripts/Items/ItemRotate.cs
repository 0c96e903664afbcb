/*
 * Spins the object about vec at speed degrees per second, in local space.
 */
using UnityEngine;

public class ItemRotate : MonoBehaviour {
	
	public float speed = 20.0f;
	
	public Vector3 vec = Vector3.up;
	
	private Transform tr;
	
	private void Awake()
	{
		tr = transform;
	}
	
	private void Update() {
		tr.Rotate(vec, speed * Time.deltaTime);
	}
	
}
