/*
 * Spike trap that moves spikes along local y between siteMin and siteMax at speed units per
 * second. It pauses maxWaitTime at the top and minWaitTime at the bottom, and reverses only when a
 * pause runs out. A running player who touches it is treated as hitting a wall.
 */
using Howin;
using UnityEngine;
using UnityEngine.SA.Data;

public class ItemTrapSpiker : BaseItem
{
	public Transform spikes;

	[DataSerializable]
	private float siteMax = 4.0f;
	
	[DataSerializable]
	private float siteMin = 0.0f;
	
	[DataSerializable]
	private float speed = 4.0f;
	
	[DataSerializable]
	private float maxWaitTime = 1.0f;
	
	[DataSerializable]
	private float minWaitTime = 1.0f;
	
	float moveDir = 1.0f;
	float moveCurr = 0.0f;
	float waitTimeCurr = 0.0f;
	
	private Vector3 posVec = new Vector3();
	
	public override void Serialize(DataSerializer dataSerializer)
	{
        dataSerializer.Serialize("siteMin", ref siteMin);
        dataSerializer.Serialize("siteMax", ref siteMax);
        dataSerializer.Serialize("speed", ref speed);
        dataSerializer.Serialize("maxWaitTime", ref maxWaitTime);
        dataSerializer.Serialize("minWaitTime", ref minWaitTime);
	}
	
	private void Update()
	{
		if(waitTimeCurr > 0)
		{
			waitTimeCurr -= Time.deltaTime;
			if(waitTimeCurr <= 0)
			{
				// Direction flips here rather than on arrival, so the spikes stay still for the
				// whole pause.
				moveDir *=-1;
			}
		}
		else
		{
			// With speed 4 and the range 0 to 4, one full rise takes 1 s.
			moveCurr += Time.deltaTime*speed*moveDir;
			
			if(moveCurr >= siteMax)
			{
				moveCurr = siteMax;
				waitTimeCurr = maxWaitTime;
			}
			else if(moveCurr <= siteMin)
			{
				moveCurr = siteMin;
				waitTimeCurr = minWaitTime;
			}
			
			// posVec keeps x and z at zero, so the spikes are placed on their parent's local y
			// axis.
			posVec.y = moveCurr;
			spikes.localPosition = posVec;
		}
	}
	
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		if (avatar.IsPlayer)
		{
			ActionCode action = avatar.avatarStateMachine.GetCurrentState();
			
			// Only the Run state counts. Players in any other state pass through without effect.
			if (action == ActionCode.Run)
			{
				avatar.physics.SetSimulateHitWall();
			}
		}
	}
}
