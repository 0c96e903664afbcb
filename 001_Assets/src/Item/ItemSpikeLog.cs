/*
 * Trap that spins one log, or two when spikeLog2 is set, about the local up axis at rotationSpeed
 * degrees per second while active. With randomizeStart, both logs get the same random starting
 * turn. OnRandomizeAttributes picks a speed from 120 to 240.
 */
using UnityEngine;

public class ItemSpikeLog : ItemActivable
{
	public Transform spikeLog;
	public Transform spikeLog2;

	[DataSerializable]
	private float rotationSpeed = 180;
	[DataSerializable]
	private bool randomizeStart = false;
	
	// ----------------------------------------------
	// Callbacks
	// ----------------------------------------------
	
	protected override void OnInit()
	{
		base.OnInit();

		if (randomizeStart)
		{
			// The start angle lies from 0 to rotationSpeed degrees, e.g. up to 180 at the default
			// speed.
			float start = Random.value * rotationSpeed;
			spikeLog.localRotation = Quaternion.AngleAxis(start, Vector3.up) * spikeLog.localRotation;
			if (spikeLog2)
			{
				spikeLog2.localRotation = Quaternion.AngleAxis(start, Vector3.up) * spikeLog2.localRotation;
			}
		}

		// One frame's turn is also applied at init.
		UpdateTrapRotation();
	}
	
	protected override void OnItemActivableUpdate()
	{
		if (PauseManager.Pause) return;
		UpdateTrapRotation();
	}
	
	// ----------------------------------------------
	// Internal Section
	// ----------------------------------------------
	
	private void UpdateTrapRotation()
	{
		// E.g. 180 degrees per second and a 0.02 s frame turn each log 3.6 degrees.
		float passedAngle = Time.deltaTime * rotationSpeed;
		spikeLog.localRotation = Quaternion.AngleAxis(passedAngle, Vector3.up) * spikeLog.localRotation;
		if (spikeLog2)
		{
			spikeLog2.localRotation = Quaternion.AngleAxis(passedAngle, Vector3.up) * spikeLog2.localRotation;
		}
	}

	public override void LoadDefaultParameters()
	{
		rotationSpeed = 180;
		randomizeStart = false;
	}
	
	// ----------------------------------------------
	// Serialization Section
	// ----------------------------------------------
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("rotationSpeed", ref this.rotationSpeed);
		dataSerializer.Serialize("randomizeStart", ref this.randomizeStart);
	}
	
	protected override void OnRandomizeAttributes(DortanorRandom rnd)
	{
		rotationSpeed = rnd.Range(120, 240);
	}
}
