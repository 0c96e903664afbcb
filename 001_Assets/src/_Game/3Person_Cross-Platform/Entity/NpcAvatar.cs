/*
 * Base avatar for track NPCs: it switches the ragdoll on and off, removes the NPC once it falls
 * too far behind the player, and tells whether it is behind the player. Distances are differences
 * of pathDistanceAbsolute taken from each avatar's lastChunkBelowHitInfo, so they measure progress
 * along the track, not straight-line distance. OnReset restores the normal, non-ragdoll setup only
 * while VersusMgr is in the versus state. OnUpdate does nothing while the game is paused or while
 * either this NPC or the player is dead.
 */
using UnityEngine;


public class NpcAvatar : Avatar 
{
	public NpcType npcType;
	
	public float minTimeBetweenIdleSounds = 4;
	public float maxTimeBetweenIdleSounds = 8;
	
	private float nextIdleSound;
	
	private bool dispatchedNpcBehindEvent = false;
	
	/// <summary>
	/// This value is negative: the NPC is removed once distanceToPlayer drops below -32, that is,
	/// once it is more than 32 units of path distance behind the player.
	/// </summary>
	public float deleteDistance = -32;
	
	public Renderer iconRenderer;
	
	private NpcSpeedContrl speedContrl;
	
	
	public float rigidbodyVelocity = 16;
	public float rigidbodyRotate = 16;
	
	public override void Initialize()
	{
		base.Initialize();
		speedContrl = GetComponent<NpcSpeedContrl>();
		
		// The first idle-sound countdown is a random time between the min and max fields.
		nextIdleSound = Random.Range(minTimeBetweenIdleSounds, maxTimeBetweenIdleSounds);
	}
	
	protected override void OnReset(bool newGame)
	{
		if (VersusMgr.instance && VersusMgr.instance.GetState() == VersusState.versus)
		{
            DisableRagdoll();
            physics.UpdateLastChunkBelowInfo();
            dispatchedNpcBehindEvent = false;
		}
    }
	
	
	//----------------------------------
	//	Ragdoll
	//----------------------------------
	
	public void EnableRagdoll()
	{
		physics.DisableCharController();
		
		// A collider and a rigidbody are added only when missing, so repeated calls reuse them;
		// DisableRagdoll destroys both.
		if (!avatarGameObject.collider)
		{
			SphereCollider sphereCollider = avatarGameObject.AddComponent<SphereCollider>();
			sphereCollider.center = new Vector3(0, 0.2f, 0);
			sphereCollider.radius = 1;
		}
		
		if (!rigidbody)
		{
			gameObject.AddComponent<Rigidbody>();
		}
		
		//添加点随机速度
		float offsetx = Random.Range(30, 60) * (Random.Range(0, 2) > 0 ? 1 :-1);
		// The launch direction is the last hit's forward, turned by its hit rotation and then by
		// 30 to 59 degrees about the up axis. The integer Random.Range excludes its upper bound,
		// so the sign is +1 or -1 with equal chance.
		Vector3 vel = Quaternion.AngleAxis(offsetx, Vector3.up) * physics.lastChunkBelowHitInfo.hitRotate * physics.lastChunkBelowHitInfo.hitForward;
		rigidbody.velocity = vel * rigidbodyVelocity;
		rigidbody.maxAngularVelocity = rigidbodyRotate;
		
		avatarAnimation.EnterDeadState();
		
		// The layer is set to 0 while ragdolled; DisableRagdoll sets it back to 16.
		gameObject.layer = 0;
	}
	
	private void DisableRagdoll()
	{
		if (avatarGameObject.collider) 	Destroy(avatarGameObject.collider);
		if (rigidbody)				Destroy(rigidbody);
			
		ResetAvatarTransform();
		
		physics.EnableCharController();
		
		avatarAnimation.ExitDeadState();
		
		gameObject.layer = 16;
	}
	
	
	//----------------------------------
	//	Update
	//----------------------------------
	
	protected override void OnUpdate()
	{
        if (PauseManager.Pause)
            return;
		PlayerAvatar playerAvatar = CharHelper.GetAvatar();
		if (Alive && playerAvatar && playerAvatar.Alive)
		{
			// A positive value means the NPC is ahead of the player along the path; a negative
			// value means it is behind.
			float distanceToPlayer = physics.lastChunkBelowHitInfo.pathDistanceAbsolute - playerAvatar.physics.lastChunkBelowHitInfo.pathDistanceAbsolute;

            if (!dispatchedNpcBehindEvent && distanceToPlayer < 0)
			{
				dispatchedNpcBehindEvent = true;
			}
			
			UpdateMaxSpeedMultiplier(distanceToPlayer);
			PlayIdleSound();
		}
	}

    private void UpdateMaxSpeedMultiplier(float distanceToPlayer)
    {
        // The NPC is also removed when an NpcSpeedContrl is present and reports isEnd; removal
        // goes through NpcManager.OnNpcDied.
        if (distanceToPlayer < deleteDistance || (speedContrl != null && speedContrl.isEnd))
        {
            NpcManager.Instance.OnNpcDied(this);
        }
    }

	
	private void PlayIdleSound()
	{
		nextIdleSound -= Time.deltaTime;
		if (nextIdleSound <= 0)
		{
		}
	}
	
	public bool IsNpcBehindPlayer(float tolerance = 0)
	{
		PlayerAvatar playerAvatar = CharHelper.GetAvatar();
		
		// Both avatars need a chunk below them. The tolerance moves the NPC's position back, so
		// with a tolerance of 2 an NPC 1 unit ahead of the player still counts as behind.
		return playerAvatar &&
		   playerAvatar.physics.lastChunkBelowHitInfo.chunk != null && 
		   physics.lastChunkBelowHitInfo.chunk != null &&
		   physics.lastChunkBelowHitInfo.pathDistanceAbsolute - tolerance < playerAvatar.physics.lastChunkBelowHitInfo.pathDistanceAbsolute;
	}
	
	[ContextMenu(" 关联模型 ")]
	public void AutoFillModel()
	{
		// Editor helper: takes the first child that has an Animator as the avatar model, scales it
		// to 1.2 and gives that Animator to the EskimoAvatarAnimation on this object.
		foreach ( Transform item in transform )
		{
			Animator animator = item.GetComponent<Animator>();
			if ( animator != null )
			{
				avatarGameObject = item.gameObject;
			
				item.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
			
				EskimoAvatarAnimation ani = GetComponent<EskimoAvatarAnimation>();
				ani.avatarAnimator = animator;
				
				break;
			}
		}
	}
}
