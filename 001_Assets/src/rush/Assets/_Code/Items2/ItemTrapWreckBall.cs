/*
 * Wrecking ball that spins its ball about local y at rotationSpeed degrees per second, except
 * while paused. It can start at a random angle. Layout data can randomize its speed to a value
 * from 400 to 600. A running player who touches it is treated as hitting a wall.
 */
using Howin;
using UnityEngine;
using UnityEngine.SA.Data;

/// <summary>
/// Represents a Wrecking Ball trap item.
/// </summary>
public class ItemTrapWreckBall : BaseItem
{
	public Transform ball;
	[DataSerializable]
	private float rotationSpeed = 500.0f;
	[DataSerializable]
	private bool randomizeStart = false;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	protected override void OnInit()
	{
		base.OnInit();
		
		if(randomizeStart)
		{
			// Starting yaw is a random fraction of rotationSpeed in degrees. At 500 this gives 0
			// to 500 degrees, which wraps past one full turn.
			ball.localRotation = Quaternion.AngleAxis(Random.value * rotationSpeed, Vector3.up);
		}
		
		// Applies one frame's rotation step right away, so the ball does not sit still for the
		// first frame.
		UpdateTrapRotation();
	}
	
	public void Update()
	{
		if(PauseManager.Pause) return;

		UpdateTrapRotation();
	}
	
	/// <summary>
	/// Updates the ball trap rotation according to rotationSpeed
	/// </summary>
	private void UpdateTrapRotation()
	{
		ball.localRotation = Quaternion.AngleAxis(rotationSpeed * Time.deltaTime, Vector3.up) * ball.localRotation;
	}
	
	public override void LoadDefaultParameters ()
	{
        rotationSpeed = 500;
        randomizeStart = false;
	}

	public override void Serialize(DataSerializer dataSerializer)
	{
        dataSerializer.Serialize("rotationSpeed", ref rotationSpeed);
        dataSerializer.Serialize("randomizeStart", ref randomizeStart);
	}

	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		if (avatar.IsPlayer)
		{
			ActionCode action = avatar.avatarStateMachine.GetCurrentState();
			
			// Only a player in the Run state is stopped. Players in other states are ignored.
			if (action == ActionCode.Run)
			{
				avatar.physics.SetSimulateHitWall();
			}
		}
	}

	protected override void OnRandomizeAttributes(DortanorRandom rnd)
	{
		rotationSpeed = rnd.Range(400.0f, 600.0f);
	}
}
