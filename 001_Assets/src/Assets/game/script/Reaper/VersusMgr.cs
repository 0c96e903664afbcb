/*
 * Stores one VersusState behind a static reference; the last object to wake owns it.
 */
using UnityEngine;


public class VersusMgr : MonoBehaviour {
	public static VersusMgr instance;
	VersusState state;
	void Awake()
	{
		instance = this;
	}

	public void SetState(VersusState val){
		state = val;
	}
	public VersusState GetState(){
		return state;
	}
}
