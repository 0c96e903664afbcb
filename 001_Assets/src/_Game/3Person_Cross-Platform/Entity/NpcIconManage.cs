using UnityEngine;

/// <summary>
/// Awake, Start and Update are empty; the component holds no state.
/// </summary>
public class NpcIconManage : MonoBehaviour
{
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
