/*
 * Keeps this object turned toward the follow camera, which is looked up when the object is
 * enabled.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour 
{
	private Transform trans;
	private Transform camTransform = null;
	
	// Use this for initialization
	public void Start () 
	{
		trans = transform;
	}
	
	public void OnEnable()
	{
		if(CameraFollowPlayer.IsAvailable()) camTransform = CameraFollowPlayer.Instance.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!camTransform) return;
		float dot = Vector3.Dot((trans.position - camTransform.position).normalized, Vector3.up);
		// Skips LookAt when the camera is almost straight above or below, where the look direction
		// nears the up axis.
		if (camTransform && Mathf.Abs(dot) < 0.99f)transform.LookAt(camTransform);
	}
}
