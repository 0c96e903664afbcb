/*
 * Base for turning waypoints into TrackPoints, plus the TrackPoint struct. Each point stores its
 * left and right edges, and its width, centre position and forward vector (normal cross tangent)
 * are computed from them on every access.
 */
using System.Collections.Generic;
using UnityEngine;
using Dortanor.Data;

public class TrackPointGenerator {
	public TrackPointGeneratorType type = TrackPointGeneratorType.None;

	public TrackPointGenerator(TrackPointGeneratorType type) {
		this.type = type;
	}

	public virtual TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints) {
		return null;
	}

	/// <summary>
	/// A static list shared by all generators and reused as scratch space between calls.
	/// </summary>
	protected static List<TrackPoint> trackPoints = new List<TrackPoint>();
}

public struct TrackPoint {
	public Vector3 left;
	public Vector3 right;
	public Vector3 normal;
	public Vector3 tangent;
	public float width {
		get {return (right - left).magnitude;}
	}
	public Vector3 position {
		get {return left + (right - left) * 0.5f;}
	}
	public Vector3 forward {
		get {return Vector3.Cross(normal, tangent);}
	}
	public Vector3 leftSegment;
	public Vector3 rightSegment;
	public float height;
	public Color32 trackColor;
	public Color32 sidewallColor;
}
