/*
 * Plays a snow splash 2.5 units ahead of and 1 up from this object on the frame the avatar leaves
 * the jump state.
 */
using UnityEngine;

public class VehicleSnowballEffects : MonoBehaviour
{
	bool jumping = false;
	void Update () 
	{
		if (!CharHelper.GetAvatar())			return;
		
		bool isJumping = CharHelper.GetAvatar().avatarStateMachine.GetCurrentState() == ActionCode.ActionJump;
		if (!isJumping && jumping)
		{
			ParticleSystemManager.Instance.PlayMediumSnowSplash(
					transform.position + CharHelper.GetAvatar().trans.forward * 2.5f + Vector3.up * 1, true);

		}
		
		jumping = isJumping;
	}
}
