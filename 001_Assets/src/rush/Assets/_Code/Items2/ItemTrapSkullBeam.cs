/*
 * Laser trap. On activation it casts a ray from each laser and stores the shortest hit distance as
 * the shared target length. The lasers then grow toward that length while spinning about local z.
 * After laserDuration seconds the trap calls OnReset.
 */
using UnityEngine;

public class ItemTrapSkullBeam : ItemActivable
{
	public Transform[] lasers;
	public float laserSpeed = 100;
	public float maxLaserLen = 200.0f;
	public float laserRotationSpeed = 360.0f;
	public float laserDuration = 3.0f;

	private float t;
	private float laserLen;
	private float targetLaserLen;

	public const float MAX_LOOP_SOUND_DISTANCE = 200.0f;
	
	public override void Awake()
	{
		base.Awake();
		for(int i=0; i<lasers.Length; i++)
			lasers[i].localScale = Vector3.zero;
	}
	
	protected override void OnItemActivableReset()
	{
		t = 0.0f;
		laserLen = 0.0f;
		for(int i=0; i<lasers.Length; i++)
			lasers[i].localScale = Vector3.zero;
	}
	
	protected override void OnItemActivated()
	{
		t = 0;
		targetLaserLen = maxLaserLen;

		RaycastHit hit;
		for(int i=0; i<lasers.Length; i++)
			if(Physics.Raycast(lasers[i].position, -lasers[i].up, out hit, targetLaserLen, (1 << 0) | (1 << 11) | (1 << 13)))
				targetLaserLen = Mathf.Min(targetLaserLen, hit.distance);
	}
	
	protected override void OnItemActivableUpdate()
	{
		if(PauseManager.Pause) return;

		if(itemActive)
		{
			t+=Time.deltaTime;
			// Grows at laserSpeed units per second. With the defaults, 200 / 100 takes 2 s to
			// reach full length.
			laserLen = Mathf.MoveTowards(laserLen, targetLaserLen, Time.deltaTime * laserSpeed);
			Vector3 scale = new Vector3(0.5f, laserLen, 0.5f);
			for(int i=0; i<lasers.Length; i++)
			{
				lasers[i].localScale = scale;
				lasers[i].localRotation = Quaternion.AngleAxis(laserRotationSpeed * Time.deltaTime, Vector3.forward) * lasers[i].localRotation;
			}
			
			if(t > laserDuration)
				OnReset();
		}
		else
		{
			StopFxLoop();
		}
	}
}
