using UnityEngine;


/// <summary>
/// Represents the spear ammo launched by the Spear trap.
/// This spear will follow player position until it is reached. Then the therad will hit the wall and stop near the hitted spot
/// </summary>
/// 
/// Desc : Spear trap logic class
/// 
public class SpearController : MonoBehaviour
{
	public Spear spear;
	public Rigidbody spearRigidBody;
	
	public float spearSpeed = 45.0f;
	
	private Transform spearParent;
	private Vector3 spearStartPosition;
	private Quaternion spearStartRotation;
	
	public void Awake()
	{		
		spearParent = spear.transform.parent;
		spearStartPosition = spear.transform.localPosition;
		spearStartRotation = spear.transform.localRotation;
	}
	
	public void Init()
	{
		spear.Init(this);
	}
	
	public void Reset()
	{
		spear.Reset();
	}
	
	public void ThrowSpear(Avatar toAvatar)
	{
		Vector3 destPosition = toAvatar.trans.position;
		Vector3 avatarDirection = toAvatar.physics.lastChunkBelowHitInfo.waypoint.forward * toAvatar.physics.GetEngineSpeed();
		Vector3 fromPosition = transform.position;
		Vector3 p;
		
		// Aims where a spear at spearSpeed meets the avatar moving along its current waypoint at
		// engine speed. If there is no solution, nothing is thrown.
		if(MathUtils.CalculateIntersection(fromPosition, destPosition, avatarDirection, spearSpeed, out p))
		{
			DifficultyVOConstant instance = DifficultyVOConstant.GetInstance ();
			float precision = 1;
			if (instance != null)
				precision = instance.trapShootPrecision / 100.0f;
			// A miss happens with chance 1 - precision. It shifts the aim up to 6 * (1 -
			// precision) units horizontally plus 1 unit up or down, so precision 0.5 allows up to
			// 3 units.
			if (Random.value >  precision)
			{
				Vector2 offset = Random.insideUnitCircle * 6.0f * (1 - precision);
				float dir = (Random.value > 0.5f) ? 1 : -1;
				p += new Vector3(offset.x, dir, offset.y);
			}
			// Unparented so the flying spear no longer follows its parent's motion.
			// ResetSpearPosition restores the parent.
			spear.transform.parent = null;
			spear.transform.LookAt(p);
			spearRigidBody.velocity = spear.transform.forward * spearSpeed;
			spearRigidBody.angularVelocity = new Vector3(0, 0, 20);
			spear.Thrown();
		}
	}
	
	public void ResetSpearPosition()
	{
		spear.trans.parent = spearParent;
		spear.trans.localPosition = spearStartPosition;
		spear.trans.localRotation = spearStartRotation;
	}
}
