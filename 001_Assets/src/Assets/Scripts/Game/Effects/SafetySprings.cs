/*
 * Unparents every listed joint at start, so each one moves in world space on its own.
 */
using UnityEngine;

public class SafetySpring : MonoBehaviour 
{
	public GameObject[] joints;
	public GameObject root;
	
	public void Start()
	{
		for(int i = 0; i < joints.Length; i++)
		{
			joints[i].transform.parent = null;	
		}
	}
	
}
