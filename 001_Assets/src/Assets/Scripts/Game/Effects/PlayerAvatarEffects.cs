/*
 * Attaches the coin and magnet effects to the avatar's spine bone. Each frame it measures how far
 * the avatar drops from the top of an airborne stretch, and shakes the camera when the player
 * lands from a long fall.
 */
using UnityEngine;

public class PlayerAvatarEffects : MonoBehaviour 
{
	public CoinPickupEffect coinFX;
	public MagnetParticleEffect magnetFX;
	
	public Avatar avatar;
	
	public const float LONG_JUMP_THRESHOLD = 32.0f;

	public void Initialize()
	{
		Transform bone = null;

		bone = FindTransformRecursive(avatar.avatarSkeletonRootTransform, "Backom_Bip Spine");

		if (bone != null)
		{
			if (coinFX != null)
			{
				coinFX.transform.parent = bone;
				coinFX.transform.localRotation = Quaternion.identity;
				coinFX.transform.localScale = Vector3.one;
			}
			
			if (magnetFX != null)
			{
				magnetFX.transform.parent = bone;
				magnetFX.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Matches names case-insensitively among the object and all its descendants. It renames the
	/// first match to the given spelling and returns it, or returns null.
	/// </summary>
	public Transform FindTransformRecursive(Transform go, string boneName)
	{
		Transform[] children = go.GetComponentsInChildren<Transform>();
		for(int i = 0; i < children.Length; i++)
		{
			if (string.Compare(boneName.ToLower(), children[i].name.ToLower()) == 0)
			{
				children[i].name = boneName;		

				return children[i];
			}
		}
		return null;
	}
	
	bool prevOnFloor = false; 
	float maxDistance = 0;
	
	/// <summary>
	/// On the landing frame, a 40 drop gives 40/32 = 1.25, which is clamped to 1, so the shake is
	/// 0.5. Any drop past 32 gives that same strength.
	/// </summary>
	public void Update()
	{
		bool onFloor = avatar.physics.IsOnFloor();
		
		if (!onFloor)
		{
			maxDistance = Mathf.Max(avatar.trans.position.y, maxDistance);
		}
		else if (!prevOnFloor)
		{
			//Distance covering in the air between two jumps
			float dist = maxDistance - avatar.trans.position.y;
			
			//If this is a long jump, shake the screen
			if(avatar.IsPlayer && dist > LONG_JUMP_THRESHOLD) CameraFollowPlayer.Instance.MediumCameraShake(0.5f * Mathf.Clamp01(dist / LONG_JUMP_THRESHOLD));
			
			maxDistance = avatar.trans.position.y;
		}
		if (onFloor) maxDistance = avatar.trans.position.y;
		prevOnFloor = onFloor;
	}
}
