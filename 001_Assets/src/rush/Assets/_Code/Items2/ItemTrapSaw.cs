using Howin;
using UnityEngine;
using UnityEngine.SA;
using UnityEngine.SA.Data;

/// <summary>
/// Represents a SawBlade trap item. This trap should have wall: in place to be properly placed on the track.
/// If it moves in an axis (sawMaxDistance != 0), the parameter sawSpeed will define the sawing speed. The bigger it is, the faster the saw will move in that direction
/// while sawRotationSpeed defines the speed of its spinning rotation animation.
/// </summary>
public class ItemTrapSaw : BaseItem
{
	[DataSerializable]
	private float sawSpeed;
	[DataSerializable]
	private float sawRotationSpeed;
	public UnityEngine.Transform saw;
	public float sawMaxDistance = 13.0f;

	private Vector3 startingPosition;
	private float sawRotationDirection;
	private float lastPosition;

    private SoundChannel fxLoop;

    public override void Awake()
	{
		base.Awake();

		// Captured once. OnReset and every position update offset from this point.
		startingPosition = saw.localPosition;
	}
	
	/// <summary>
	/// Restores saw position to its original place to move it again
	/// </summary>
	protected override void OnReset()
	{
		saw.localPosition = startingPosition;

        if (fxLoop != null)
        {
            fxLoop.Stop();
            fxLoop = null;
        }
	}
	
	/// <summary>
	/// Initialize parent avatar variable
	/// </summary>
	protected override void OnInit()
	{
		base.OnInit();
		// Places the saw right away instead of waiting for the first Update.
		UpdateSawPosition();
	}
	
	public void Update()
	{
		if(PauseManager.Pause) return;

		UpdateSawPosition();

		saw.localRotation = Quaternion.AngleAxis(Time.deltaTime * sawRotationSpeed * sawRotationDirection, Vector3.forward) * saw.localRotation;
	}
	
	/// <summary>
	/// Update saw trap position according to its lerped next position based in the specified speed and duration
	/// </summary>
	private void UpdateSawPosition()
	{
		// A distance or speed of zero or less keeps the saw parked, and this also rules out a zero
		// duration.
		if(sawMaxDistance > 0 && sawSpeed > 0)
		{
			// Seconds for one sweep across 2 * sawMaxDistance, scaled by 1.75. With distance 13
			// and speed 30 this is 26 / 30 * 1.75, about 1.52 s each way.
			float duration = sawMaxDistance*2 / sawSpeed * 1.75f;
			// The position comes from play time rather than summed frame steps. PingPong then
			// normalises it into a 0..1..0 cycle.
			float time = Mathf.PingPong(GameLogic.PlayTime, duration) / duration;

			// Eases along local X between -sawMaxDistance and +sawMaxDistance around the start
			// position.
			float adv = Mathf.SmoothStep(-sawMaxDistance, sawMaxDistance, time);
			saw.localPosition = startingPosition + new Vector3(adv, 0, 0);

			// The spin direction follows the direction of travel.
			if(adv < lastPosition)
				sawRotationDirection = 1;
			else
				sawRotationDirection = -1;
			
			lastPosition = adv;
		}
		else
		{
			saw.localPosition = startingPosition;
			sawRotationDirection = 1;
		}
	}
	
	public override void LoadDefaultParameters ()
    {
        sawSpeed = 30;
        sawRotationSpeed = 720;
	}

    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);

        dataSerializer.Serialize("sawSpeed", ref sawSpeed);
        dataSerializer.Serialize("sawRotationSpeed", ref sawRotationSpeed);
    }

	protected override void OnRandomizeAttributes(DortanorRandom rnd)
	{
		sawSpeed = rnd.Range(20.0f, 40.0f);
	}
}
