/*
 * Lays a trail of pooled segments behind an object while its avatar is on the floor in a running,
 * sidewalk, upside-down or slalom state and the player is within enableOnDistance. Update claims a
 * block in SnowTrailPool when the player comes near and releases it when the player moves away.
 * UpdateTrailSegments drops a segment every meshLength along the path, and two segments owned by
 * this object cover the head under the object and the tail behind the older ring slots.
 */
using UnityEngine;

public class SnowTrailTarget : MonoBehaviour {
	public int maxTrailSize = 5;
	public float trailOffset = 1.0f;
	public float optionalSeparation = 0.0f;
	public static Vector3 segmentSize = new Vector3(40, 15, 30);

	public float enableOnDistance = 100;
	
	private float meshLength = 1;
	private bool onFloor = false;
	private bool prevOnFloor = false;
	private bool closeToPlayer = false;
	private Vector3 lastAddedPoint;
	private GameObject trailInitialSegment;
	private Transform trailInitialSegmentTransform;
	private GameObject trailLastSegment;
	private Transform trailLastSegmentTransform;
	
	protected SnowTrailPool pool = null;
	
	Transform trans;
	protected Avatar avatar;
	protected PlayerAvatar player;
	
	public void Awake () {
		trans = transform;

		if (QualityManager.GetQuality() == Quality.LOW) {
			Destroy(gameObject);
		}
	}
	
	public virtual void Start () {
		avatar = GetRootAvatar();
		player = CharHelper.GetAvatar();
		pool = SnowTrailPool.Instance;
		
		prevOnFloor = avatar? avatar.physics.IsOnFloor() : false;
		
		meshLength = pool.getMeshLength() + optionalSeparation;
		
		trailInitialSegment = (GameObject)Instantiate(pool.trailSegmentPrefab);
		trailInitialSegmentTransform = trailInitialSegment.transform;
		
		trailLastSegment = (GameObject)Instantiate(pool.trailSegmentPrefab);
		trailLastSegmentTransform = trailLastSegment.transform;
	}
	/// <summary>
	/// Walks up from this transform, itself included, and returns the first Avatar found, or null.
	/// </summary>
	private Avatar GetRootAvatar() {
		Transform root = trans;
		while (root != null) {
			Avatar avatar = root.GetComponent<Avatar>();
			if (avatar)
				return avatar;
			
			root = root.parent;
		}
		return null;
	}
	public void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position, transform.localScale*0.1f);
	}
	protected void UpdateTrailSegments(Vector3 upVector) {
		Vector3 currentPoint = trans.position;
		Vector3 currentDir = (currentPoint - lastAddedPoint).normalized;
		
		// offset the point we're adding so it appears initially under the character
		currentPoint -= currentDir * trailOffset;
		
		float dist = Vector3.Distance(lastAddedPoint, currentPoint);
		float pieceDist = dist;
		
		// Turns the object to face back toward the last laid point; every segment placed in this
		// call copies that rotation.
		trans.LookAt(lastAddedPoint, upVector);
		
		// Steps from the last laid point toward the current one in meshLength steps; e.g.
		// meshLength 1 and a gap of 2.5 place segments 1 and 2 units along the gap, leaving the
		// last one 0.5 behind the current point.
		while (pieceDist > meshLength) {
			pieceDist = Mathf.Max(pieceDist - meshLength, 0);
			lastAddedPoint = currentPoint - currentDir * Mathf.Min(pieceDist, dist);
			
			GameObject trailSegment = pool.getNextSegment(this);

			Transform trailSegmentTransform = trailSegment.transform;
			
			trailSegmentTransform.position = lastAddedPoint;
			trailSegmentTransform.rotation = trans.rotation;
			trailSegmentTransform.localScale = Vector3.Scale(segmentSize, trans.localScale);
		}
		trailInitialSegmentTransform.position = currentPoint;
		trailInitialSegmentTransform.rotation = trans.rotation;
		trailInitialSegmentTransform.localScale = Vector3.Scale(segmentSize, trans.localScale);
		
		GameObject fo = pool.getTrailSegment(this, 1);
		Transform fot = fo.transform;
		GameObject so = pool.getTrailSegment(this, 2);
		Transform sot = so.transform;
		Vector3 direction = (sot.position - fot.position).normalized;
		// Puts the tail segment 2*meshLength - pieceDist behind slot index+1, against the
		// direction toward slot index+2; with meshLength 1 and pieceDist 0.5 it sits 1.5 units
		// back.
		trailLastSegmentTransform.position = fot.position - direction*(2*meshLength - pieceDist);
		trailLastSegmentTransform.rotation = fot.rotation;
		trailLastSegmentTransform.localScale = Vector3.Scale(segmentSize, trans.localScale);
	}
	public virtual void Update() {
		if (PauseManager.Pause)
			return;
		if (!player)
			return;
		
		ActionCode state = avatar.avatarStateMachine.GetCurrentState();
		bool trailState = state == ActionCode.ACT_RUNNING ||
			 state == ActionCode.ACT_SIDEWALK ||
			 state == ActionCode.ACT_UPSIDEDOWN ||
			 state == ActionCode.ACT_SLALOM;
		onFloor = avatar.physics.IsOnFloor() && trailState;
		
		float distanceToPlayer = Vector3.Distance(player.trans.position, trans.position);
		
		if (distanceToPlayer < enableOnDistance) {
			// Registration follows the distance test, so the pool holds blocks only for targets
			// near the player.
			if (!closeToPlayer)
				pool.addNode(this, maxTrailSize);
			
			closeToPlayer = true;
		} else {
			if (closeToPlayer)
				pool.removeNode(this);
			
			closeToPlayer = false;
			return;
		}
		
		// A zero trail size would make the pool's modulo divide by zero.
		if (maxTrailSize == 0)
			return;
		
		if (onFloor) {
			Vector3 currentPoint = trans.position;
			Vector3 currentDir = (currentPoint - lastAddedPoint).normalized;
			
			// offset the point we're adding so it appears initially under the character
			currentPoint -= currentDir * trailOffset;
			
			// On the first frame back on the floor, the trail restarts at this point, so no
			// segments bridge the airborne stretch.
			if (!prevOnFloor) {
				lastAddedPoint = currentPoint;
				prevOnFloor = true;
			} else
				UpdateTrailSegments(avatar.trans.up * -1);
		} else {
			prevOnFloor = false;
		}
	}
}
