/*
 * Grows a snowball on the avatar after docking, shrinks it as fuel runs out, and rolls both the
 * ball and the avatar model by the distance travelled. UpdateSnowball drives each step and
 * consumes fuel.
 */
using UnityEngine;

public class VehicleSnowball : Vehicle 
{
	public float snowballSphereRadius = 1;
	public float snowballRotationScale = 0.2f;
	
	public float startScale = 0.2f;
	public float growTime = 0.2f;
	public float shrinkTime = 1.0f;
	public SnowTrailTarget trailTarget;
	
	private float growT;
	
	private Vector3 lastPos;

	private Transform avatarTransform;
	private Transform trans;
	private float sphereRadius;
	private Transform avatarGameObjectTransform;

	protected override void OnVehicleAwake()
	{
		trans = transform;
		// Half the renderer's height is the radius used to keep the ball's bottom at the dock
		// point while it scales.
		sphereRadius = GetComponentInChildren<Renderer>().bounds.extents.y;
	}
	
	protected override void OnAddedToAvatar()
	{
		avatarTransform = avatar.trans;
		avatarGameObjectTransform = avatar.avatarGameObject.transform;
		lastPos = avatarTransform.position;
		if(growTime > 0)
		{
			trans.localScale = new Vector3(startScale, startScale, startScale);
			
			// Lowers the ball by the radius it has lost; at scale 0.2 with radius 1 it sits 0.8
			// units below dockBoneOffset.
			trans.localPosition = dockBoneOffset - (1.0f - trans.localScale.y) * Vector3.up * sphereRadius;
		}
		growT = 0;
		avatarGameObjectTransform.localPosition += new Vector3 (0, 0, 0);
	}
	
	public void UpdateSnowball(float dt)
	{
		ConsumeFuel(dt);
		
		if(growT < growTime)
		{
			growT += Time.deltaTime;
			trans.localScale = Vector3.Lerp(Vector3.one * startScale, Vector3.one, growT / growTime);
			trans.localPosition = dockBoneOffset - (1.0f - trans.localScale.y) * Vector3.up * sphereRadius;
		}
		else if(ReaminingFuelTime < shrinkTime)
		{
			// Example: 0.5 seconds of fuel left with shrinkTime 1 gives factor 0.5 and scale 0.6.
			trans.localScale = Vector3.Lerp(Vector3.one, Vector3.one * startScale, (shrinkTime - ReaminingFuelTime) / shrinkTime);
			trans.localPosition = dockBoneOffset - (1.0f - trans.localScale.y) * Vector3.up * sphereRadius;
		}
		
		RotateByTravelledDistance();
	}
	
	private void RotateByTravelledDistance()
	{
		Vector3 vecMoved = avatarTransform.position - lastPos;
		// Converts arc length to degrees: with radius 1, scale 0.2 and 1 unit moved, the ball
		// turns about -11.5 degrees about the axis across its motion.
		float rotAngleX = 360.0f / (2.0f * Mathf.PI * snowballSphereRadius) * -vecMoved.magnitude * snowballRotationScale;
		Quaternion rot = Quaternion.AngleAxis(rotAngleX, Vector3.Cross(vecMoved, avatarTransform.up));
		trans.rotation = rot * trans.rotation;
		lastPos = avatarTransform.position;
		
		avatarGameObjectTransform.rotation = rot * avatarGameObjectTransform.rotation;
	}
	
	protected override int GetShopItemId()
	{
		return 11;
	}
}
