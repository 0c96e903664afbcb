/*
 * Makes an item wander. It waits a random delay between minDelayBetweenWalks and
 * maxDelayBetweenWalks, picks a random point within walkingRadius of its start, and walks there at
 * walkingSpeed while turning to face its heading. Each target is snapped to the floor by a
 * downward raycast and must pass a sphere cast for obstacles; otherwise it retries after 0.2 s.
 * While walking, floor snapping runs on every second step. One countdown, nextMoveTime, serves as
 * both the wait and the walk time limit.
 */
using UnityEngine;

public class ItemWalkInsideRadius : BaseItem
{
	public const float ROTATION_SPEED = 180;
	public const float MAX_STARTING_FLOOR_DISTANCE = 3;
	public const float MAX_WALK_TO_TARGET_FLOOR_DISTANCE = 3;
	public const float WALK_VALIDATION_SPHERE_CAST_RADIUS = 0.5f;
	const int SNAP_TO_EVERY_NTH_FRAME = 2;

	[DataSerializable]
	protected float walkingRadius;
	[DataSerializable]
	protected float walkingSpeed;
	[DataSerializable]
	protected float minDelayBetweenWalks;
	[DataSerializable]
	protected float maxDelayBetweenWalks;

	protected Vector3			startingPosition;
	protected bool				walking;
	/// <summary>
	/// Counts down the idle wait and, while walking, the most time a walk may take.
	/// </summary>
	private float				nextMoveTime;
	private Vector3				nextMoveTarget;
	private int					snapToFloorFrame;
	protected bool				overPlatform;

	// ------------------------------------------------------------------------------------
	// Serialization Section
	// ------------------------------------------------------------------------------------

	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);

		dataSerializer.Serialize("walkingRadius", ref walkingRadius);
		dataSerializer.Serialize("walkingSpeed", ref walkingSpeed);
		dataSerializer.Serialize("minDelayBetweenWalks", ref minDelayBetweenWalks);
		dataSerializer.Serialize("maxDelayBetweenWalks", ref maxDelayBetweenWalks);
	}

	public override void LoadDefaultParameters()
	{
		base.LoadDefaultParameters();

		walkingRadius = 12f;
		walkingSpeed = 10f;
		minDelayBetweenWalks = 1f;
		maxDelayBetweenWalks = 3f;
	}

	// ------------------------------------------------------------------------------------
	// Callbacks
	// ------------------------------------------------------------------------------------
	
	protected override void OnInit()
	{
		// Drops the start point onto floor found within 3 units above or below before it becomes
		// the wander centre.
		startingPosition = transform.position;

		if (SnapToFloor(true, ref startingPosition, MAX_STARTING_FLOOR_DISTANCE))
			transform.position = startingPosition;

		overPlatform = IsOverPlatform();

		nextMoveTime = UnityEngine.Random.Range(minDelayBetweenWalks, maxDelayBetweenWalks);
		snapToFloorFrame = 0;
	}

	protected override void OnReset()
	{
		trans.position = startingPosition;
		walking = false;
	}

	public virtual void Update()
	{
		UpdateWalkInsideRadius();	
	}

	// ------------------------------------------------------------------------------------
	// Helpers
	// ------------------------------------------------------------------------------------

	protected void StopWalking()
	{
		walking = false;
		nextMoveTime = UnityEngine.Random.Range(minDelayBetweenWalks, maxDelayBetweenWalks);
	}

	protected void UpdateWalkInsideRadius()
	{
        if (PauseManager.Pause) return;
		nextMoveTime -= Time.deltaTime;

		if (walking)
		{
			if (nextMoveTime <= 0 )
			{
				walking = false;
				nextMoveTime = UnityEngine.Random.Range(minDelayBetweenWalks, maxDelayBetweenWalks);
			}
			else
			{
				Vector3 delta = nextMoveTarget - trans.position;
				// Within 0.01 units of the target, the item stands still until the walk time runs
				// out.
				if(delta.magnitude > 0.01f)
				{
					Vector3 newPosition = Vector3.MoveTowards(trans.position, nextMoveTarget, Time.deltaTime * walkingSpeed);
					// If the floor raycast misses, the step is dropped and the item stays put that
					// frame.
					if (SnapToFloor(false, ref newPosition))
					{
						trans.position = newPosition;
						// Yaw comes from Atan2 of delta x over z, e.g. delta (1, 0, 0) gives 90
						// degrees.
						trans.rotation = MathUtils.RotateTowards(trans.rotation, Quaternion.Euler(0, Mathf.Atan2(delta.x, delta.z) * Mathf.Rad2Deg, 0), Time.deltaTime * ROTATION_SPEED);
					}
				}
			}
		}
		else
		{
			if (nextMoveTime <= 0)
			{
				Vector2 target2d = Random.insideUnitCircle * walkingRadius;
				nextMoveTarget = startingPosition + new Vector3(target2d.x, 0, target2d.y);

				if (SnapToFloor(true, ref nextMoveTarget, MAX_WALK_TO_TARGET_FLOOR_DISTANCE) && CanWalkToPosition(nextMoveTarget))
				{
					walking = true;
					// E.g. 12 units at speed 10 gives 1.2 s, the time MoveTowards needs to arrive.
					nextMoveTime = (trans.position - nextMoveTarget).magnitude / walkingSpeed; // Can't take more than this to arrive
				}
				else
				{
					nextMoveTime = 0.2f;
				}
			}
		}
	}

	protected bool SnapToFloor(bool force, ref Vector3 position)
	{
		return SnapToFloor(force, ref position, 0.2f);
	}

	protected bool CanWalkToPosition(Vector3 nextPosition)
	{
		int layerMask;

		// Over a platform, layers 0, 11 and 13 are not treated as obstacles; otherwise only layer
		// 11 is skipped.
		if (overPlatform)
			layerMask = ~((1 << 0) | (1 << 11) | (1 << 13));
		else
			layerMask = ~(1 << 11);

		return !Physics.SphereCast(new Ray(trans.position, (nextPosition - trans.position).normalized), WALK_VALIDATION_SPHERE_CAST_RADIUS, (nextPosition - trans.position).magnitude, layerMask);
	}

	protected bool IsOverPlatform()
	{
		// The ray starts 0.5 above and runs 1.5 down, so it finds layer 13 up to 1 unit below.
		return Physics.Raycast(transform.position + UnityEngine.Vector3.up * 0.5f, UnityEngine.Vector3.down, 1.5f, 1 << 13);
	}

	protected bool SnapToFloor(bool force, ref Vector3 position, float maxDistance)
	{
		RaycastHit hit;

		// Forced calls skip the counter increment by short circuit, so only non-forced calls
		// advance it.
		if (force || snapToFloorFrame++ % SNAP_TO_EVERY_NTH_FRAME == 0)
		{
			if (Physics.Raycast(position + Vector3.up * maxDistance, Vector3.down, out hit, maxDistance * 2f, (1 << 0) | (1 << 11) | (1 << 13)))
			{
				position = hit.point;
				return true;
			}
		}
		else
		{
			// default to can snap to floor if not validating for this frame
			return true;
		}

		return false;
	}
}
