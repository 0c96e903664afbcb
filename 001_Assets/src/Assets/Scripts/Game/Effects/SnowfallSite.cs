/*
 * Slides this effect's local z toward a distance chosen by the avatar's current action: 20 on
 * slip, 45 on run and 35 otherwise.
 */
using UnityEngine;

public class SnowfallSite : MonoBehaviour {
	
	public Vector3 positionCurr;
	
	public float distanceHit = 20;
	public float distanceSpeedup = 45;
	public float distanceNormal = 35;
	
	// Use this for initialization
	void Start () {
		positionCurr = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Avatar avatar = CharHelper.GetAvatar ();
		if (!avatar) return;
		
		ActionCode action = avatar.avatarStateMachine.GetCurrentState();
		
		if (action == ActionCode.slip)	//跌倒动作的特效位置
		{
			UpdatePosition (distanceHit);
	    }
	    else if (action == ActionCode.run)	//slide动作的特效位置
		{
			UpdatePosition(distanceSpeedup);
		}
		else
		{
			UpdatePosition(distanceNormal);
		}
	}
	
	//一段时间内距离值改变，制造出从无到有特效变化的效果
	private void UpdatePosition (float targetNum)
	{
		if (positionCurr.z == targetNum) return;
		
		// Moves at most 0.5 per frame, so going from 35 to 45 takes 20 frames. MoveTowards lands
		// exactly on the target, which the equality check above relies on.
		positionCurr.z = Mathf.MoveTowards (positionCurr.z, targetNum, 0.5f);
		transform.localPosition = positionCurr;
	}
}
