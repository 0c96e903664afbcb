/*
 * Editor probe that, on each Update, asks the current track path for the chunk below this object,
 * ignoring platforms, and shows the result in public fields and gizmos.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestChunkBelowBehavior : MonoBehaviour {
	public int chunkBelowId;
	public TrackChunkBehavior chunkBelowBehavior;
	public Vector3 hitPosition;
	TrackChunkHitInfo hitInfo;
	
	public void Update() {
		hitInfo = TrackManager.Instance.CurrentPath.GetChunkBelowInfoWithoutPlatforms(transform.position, -transform.up, transform.forward, 1.0f);
		if (hitInfo.chunk != null) {
			chunkBelowBehavior = TrackManager.Instance.CurrentPath.GetChunkBehavior(hitInfo.chunk);
			chunkBelowId = hitInfo.chunk.id;
			hitPosition = hitInfo.hitPoint;
		} else {
			chunkBelowBehavior = null;
			chunkBelowId = -1;
			hitPosition = Vector3.zero;
		}
	}
	
	public void OnDrawGizmos() {
		OnDrawGizmosSelected();
	}
	
	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position-transform.up*4);
		Gizmos.DrawSphere(transform.position, 0.5f);
		Gizmos.DrawSphere(transform.position-transform.up, 0.20f);
		// Red markers and a line join the hit point to the waypoint reported with the hit.
		if (hitInfo.chunk != null) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(hitInfo.hitPoint, 0.2f);
			Gizmos.DrawSphere(hitInfo.waypoint.position, 0.2f);
			Gizmos.DrawLine(hitInfo.waypoint.position, hitInfo.hitPoint);
		}
	}
}
