/*
 * Round-trip check for item references. Each gizmo pass builds a straight 100-unit test chunk and
 * converts this object's pose into an ItemReference and back again. It draws a green sphere at the
 * real position and a red one at the reconstructed position, which coincide when the conversion is
 * exact.
 */
using UnityEngine;

public class TestItemReference : MonoBehaviour {
	TrackChunk GetTrackChunk() {
		TrackChunk chunk = new TrackChunk();
		
		// Two waypoints at z 0 and z 100, both with identity rotation, make a straight chunk along
		// +z.
		chunk.waypoints = new TrackWaypoint[2];
		chunk.waypoints[0].position = Vector3.zero;
		chunk.waypoints[0].rotation = Quaternion.identity;
		chunk.waypoints[0].leftSegment = new Vector2(-5f, -2f);
		chunk.waypoints[0].rightSegment = new Vector2(5f, -2f);
		chunk.waypoints[0].halfWidth = 17f;
		
		chunk.waypoints[1].position = new Vector3(0f, 0f, 100f);
		chunk.waypoints[1].rotation = Quaternion.identity;
		chunk.waypoints[1].leftSegment = new Vector2(-5f, -2f);
		chunk.waypoints[1].rightSegment = new Vector2(5f, -2f);
		chunk.waypoints[1].halfWidth = 17f;
		
		chunk.position = Vector3.zero;
		chunk.rotation = Quaternion.identity;
		chunk.waypointInterpolatorType = WaypointInterpolatorType.CubicHermitSpline;
		chunk.Init(8);
		
		return chunk;
	}
	
	public void OnDrawGizmosSelected() {
		OnDrawGizmos();
	}
	
	public void OnDrawGizmos() {
		
		// The test chunk is rebuilt on every draw rather than cached.
		TrackChunk chunk = GetTrackChunk();
		ItemReference reference = new ItemReference();
		
		chunk.GetItemReferenceFromPositionAndRotation(transform.position, transform.rotation, reference);
		
		Vector3 pos;
		Quaternion rot;
		chunk.GetPositionAndRotationFromItemReference(reference, out pos, out rot);
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position, 2.0f);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(pos, 2.0f);
	}
}
