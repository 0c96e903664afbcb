/*
 * Builds the floor strip: each track point gives a row of four vertices (left, leftSegment,
 * rightSegment, right) with fixed u values across the row and a v that steps along the track,
 * bouncing between 0 and 1. Static offset and sign carry v across chunks.
 */
using UnityEngine;

public class TrackMeshGeneratorDefault : TrackMeshGenerator {
	public TrackMeshGeneratorDefault() : base(TrackMeshGeneratorType.Default) {	
	}

	static float lastUVoffset = 0;
	static float lastUVsign = 1;

	protected override void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		// v restarts only when the previous generator is missing or of another type.
		if (lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != type) {
			lastUVoffset = 0;
			lastUVsign = 1;
		}
	}

	protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		TrackPoint p = trackPoints[0];
		Color32 color = p.trackColor;
		Vector3 leftSegment = p.leftSegment;
		Vector3 rightSegment = p.rightSegment;
		int count = trackPoints.Length;

		float l = Vector3.Distance(p.left, leftSegment);
		float r = Vector3.Distance(rightSegment, p.right);
		float width = Vector3.Distance(leftSegment, rightSegment) + l + r;

		float minX = trackMaterial.FloorFromX;
		float maxX = trackMaterial.FloorToX;
		float minY = trackMaterial.FloorFromY;
		float maxY = trackMaterial.FloorToY;
		float step = trackMaterial.FloorStep;
		
		// The inner vertices' u is their share of the row width: with l 1, r 1 and width 10, uvx0
		// lies 10% and uvx1 90% of the way from minX to maxX.
		float uvx0 = Mathf.Lerp(minX, maxX, l / width);
		float uvx1 = Mathf.Lerp(minX, maxX, 1 - r / width);

		float uv = lastUVoffset;
		float uvy = Mathf.Lerp(minY, maxY, uv);
		Vector2 uv1 = new Vector2(minX, uvy);
		Vector2 uv2 = new Vector2(maxX, uvy);
		Vector2 uv3 = new Vector2(uvx0, uvy);
		Vector2 uv4 = new Vector2(uvx1, uvy);
		
		builder.StartDefaultTrack(p.left, leftSegment, rightSegment, p.right, color, color, color, color, uv1, uv3, uv4, uv2);
		// The chunk's overall horizontal direction, used below to flag rows that turn sharply.
		Vector3 dirByTrack = trackPoints[trackPoints.Length - 1].position - trackPoints[0].position;
		dirByTrack.y = 0;
		dirByTrack.Normalize();
		Vector2 dirByTrack2 = new Vector2(dirByTrack.x, dirByTrack.z);
		for (int i = 1; i < count; i++) {
			p = trackPoints[i];
			color = p.trackColor;
			
			// When the next step would leave [0,1], v steps back instead and the direction flips:
			// with uv 0.9 and step 0.2, uv becomes 0.7 and step becomes -0.2.
			if (uv + step > 1 || uv + step < 0) {
				uv -= step;
				step = -step;
			} else {
				uv += step;
			}
			uv = Mathf.Clamp(uv, 0, 1);
			
			TrackPoint toP = trackPoints[i - 1];
			Vector2 v1_1 = new Vector2(p.position.x, p.position.z);
			Vector2 v1_2 = new Vector2(toP.position.x, toP.position.z);
			Vector2 dir = (v1_1 - v1_2).normalized;
			// Rows closer than 0.5 horizontally to the previous point, or heading more than 75
			// degrees off the chunk direction, are colored red.
			if ((v1_1 - v1_2).magnitude < 0.5f || Vector2.Angle(dir, dirByTrack2) > 75)
				color = Color.red;
			uvy = Mathf.Lerp(minY, maxY, uv);
			uv1 = new Vector2(minX, uvy);
			uv2 = new Vector2(maxX, uvy);
			uv3 = new Vector2(uvx0, uvy);
			uv4 = new Vector2(uvx1, uvy);
			leftSegment = p.leftSegment;
			rightSegment = p.rightSegment;
			builder.AddDefaultTrack(p.left, leftSegment, rightSegment, p.right, color, color, color, color, uv1, uv3, uv4, uv2);
		}
		lastUVoffset = uv;
		lastUVsign = Mathf.Sign(step);
	}
}
