/*
 * Jaw trap: when activated, it turns two parts in opposite directions about local X at
 * closingSpeed degrees per second up to maxAngle. It holds there for reactivationTime seconds,
 * then turns back. Reaching the full angle puts both parts on layer 0 with trigger colliders.
 * Returning to rest makes the colliders solid again, and entering Idle deactivates the item.
 */
using UnityEngine;

public class ItemTrapBear : ItemActivable
{
	private enum State
	{
		Idle,
		Activating,
		Activated,
		Deactivating,
	}
	
	public Transform partA;
	public Transform partB;
	public float maxAngle = 90;
	public float closingSpeed = 720;
	public float reactivationTime = 2;

	private Quaternion startingRotationPartA;
	private Quaternion startingRotationPartB;
	private float angle;
	private float stateTime;
	private State state;
	
	// ----------------------------------------------
	// Callbacks
	// ----------------------------------------------

	public override void Awake()
	{
		base.Awake();
		
		// Rest poses are captured once so that each OnInit can restore them.
		startingRotationPartA = partA.localRotation;
		startingRotationPartB = partB.localRotation;
	}
	
	protected override void OnInit()
	{
		base.OnInit();
		
		partA.localRotation = startingRotationPartA;
		partB.localRotation = startingRotationPartB;
		angle = 0;
		partA.collider.isTrigger = false;
		partB.collider.isTrigger = false;

		SwitchState(State.Idle);
	}
	
	protected override void OnItemActivableUpdate()
	{
        if (PauseManager.Pause) return;
		stateTime += Time.deltaTime;

		switch (state)
		{
			case State.Idle:
				break;
			case State.Activating:
				if (!MoveParts(1f))
					SwitchState(State.Activated);
				break;
			case State.Activated:
				if (stateTime >= reactivationTime)
				{
					SwitchState(State.Deactivating);
				}
				break;
			case State.Deactivating:
				if (!MoveParts(-1f))
					SwitchState(State.Idle);
				break;
		}
	}
	
	/// <summary>
	/// The angle is kept, so activating mid-motion resumes from the current angle.
	/// </summary>
	protected override void OnItemActivated()
	{
		SwitchState(State.Activating);
	}
	
	// ----------------------------------------------
	// Internal Section
	// ----------------------------------------------

	bool MoveParts(float direction)
	{
		// E.g. 720 degrees per second reaches the default 90 in 0.125 s.
		angle += Time.deltaTime * closingSpeed * direction;

		// Past either limit, the angle is clamped, the pose is set exactly, and false ends the
		// phase.
		if (angle >= maxAngle)
		{
			partA.gameObject.layer = 0;
			partB.gameObject.layer = 0;
			partA.collider.isTrigger = true;
			partB.collider.isTrigger = true;
			angle = maxAngle;
			partA.localRotation = startingRotationPartA * Quaternion.AngleAxis(-angle, Vector3.right);
			partB.localRotation = startingRotationPartB * Quaternion.AngleAxis(angle, Vector3.right);
			return false;
		}
		else if (angle <= 0)
		{
			partA.collider.isTrigger = false;
			partB.collider.isTrigger = false;
			angle = 0;
			partA.localRotation = startingRotationPartA;
			partB.localRotation = startingRotationPartB;
			return false;
		}
		else
		{
			partA.localRotation = startingRotationPartA * Quaternion.AngleAxis(-angle, Vector3.right);
			partB.localRotation = startingRotationPartB * Quaternion.AngleAxis(angle, Vector3.right);
			return true;
		}
	}

	private void SwitchState(State newState)
	{
		// Every switch to Idle, including the one in OnInit, deactivates the item.
		if (newState == State.Idle)
			DeactivateItem();

		state = newState;
		stateTime = 0;
	}
}
