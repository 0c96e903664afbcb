/*
 * Turns each waypoint into one TrackPoint. The edges lie halfWidth to either side of the position
 * along the tangent, and each segment point is offset from the position by its x along the tangent
 * and its y along the normal.
 */
using UnityEngine;

public class TrackPointGeneratorDefault : TrackPointGenerator {
	public TrackPointGeneratorDefault() : base(TrackPointGeneratorType.Default) {	
	}

	public override TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints) {
		return GeneratePointsDefault(waypoints);
	}

	public static TrackPoint[] GeneratePointsDefault(TrackWaypoint[] waypoints) {
		// The shared static list is cleared first, so each call returns a fresh array that holds
		// only this call's points.
		trackPoints.Clear();
		TrackPoint trackPoint = new TrackPoint();
		for (int i = 0, iMax = waypoints.Length; i < iMax; i++) {
			TrackWaypoint p0 = waypoints[i];
			Vector3 tangent = p0.tangent;
			Vector3 normal = p0.normal;
			trackPoint.right = p0.position + tangent * p0.halfWidth;
			trackPoint.left = p0.position - tangent * p0.halfWidth;
			trackPoint.normal = normal;
			trackPoint.tangent = tangent;
			trackPoint.height = p0.height;
			trackPoint.leftSegment = p0.position + tangent * p0.leftSegment.x + normal * p0.leftSegment.y;
			trackPoint.rightSegment = p0.position + tangent * p0.rightSegment.x + normal * p0.rightSegment.y;
			trackPoint.trackColor = p0.trackColor;
			trackPoint.sidewallColor = p0.sidewallColor;

			trackPoints.Add(trackPoint);
		}
		return trackPoints.ToArray();
	}
}
