/*
 * Builds a water strip with two vertices per track point, spanning left edge to right edge. u runs
 * from 0 to width divided by WaterTextureWidth, and v bounces between 0 and 1 along the track. The
 * static offset and sign carry v across chunks and reset when the generator type changes.
 */
using UnityEngine;

public class TrackMeshGeneratorWater : TrackMeshGenerator {
	public TrackMeshGeneratorWater() : base(TrackMeshGeneratorType.Water) {
		hasFloor = false;
	}
	
	static float lastUVoffset = 0;
	static float lastUVsign = 1;

	protected override void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		if (lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != type) {
			lastUVoffset = 0;
			lastUVsign = 1;
		}
	}

	protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		TrackPoint p = trackPoints[0];
		float minX = 0;
		float maxX = p.width / trackMaterial.WaterTextureWidth;
		float minY = 0f;
		float maxY = 1f;

		Color32 color = p.trackColor;
		int count = trackPoints.Length;
		// A WaterTextureLen of 40 gives len 5 and a step of 0.2 in the stored direction.
		int len = Mathf.CeilToInt(trackMaterial.WaterTextureLen / 8f);
		float step = 1f / len * lastUVsign;
		
		float uv = lastUVoffset;
		float l = Mathf.Lerp(minY, maxY, uv);
		Vector2 uv1 = new Vector2(minX, l);
		Vector2 uv2 = new Vector2(maxX, l);
		
		builder.StartSharedQuads1(p.left, p.right, color, color, uv1, uv2);
		bool allRowsHaveTheSameColorAndNoHoles = true;
		Color32 color0 = trackPoints[0].trackColor;
		// If every later row is at least 1000 wide and matches the first row's RGB, one quad from
		// the first point to the last replaces the per-row strip, reusing the first row's color
		// and UVs; alpha is not compared.
		for (int i = 1; i < count; i++) {
			if (trackPoints[i].width < 1000 || trackPoints[i].trackColor.r != color0.r || trackPoints[i].trackColor.g != color0.g || trackPoints[i].trackColor.b != color0.b) {
				allRowsHaveTheSameColorAndNoHoles = false;
				break;
			}
		}
		if (allRowsHaveTheSameColorAndNoHoles) {
			p = trackPoints[trackPoints.Length - 1];
			builder.AddSharedQuads1(p.left, p.right, color, color, uv1, uv2);
		} else {
			for (int i = 1; i < count; i++) {
				p = trackPoints[i];
				color = p.trackColor;
				uv += step;
				// Values within 0.01 of an end snap to it and reverse the step, keeping v within
				// [0,1].
				if (uv >= 0.99f) {
					uv = 1;
					step = -step;
				} else if (uv <= 0.01f) {
					uv = 0;
					step = -step;
				}
				l = Mathf.Lerp(minY, maxY, uv);
				uv1 = new Vector2(minX, l);
				uv2 = new Vector2(maxX, l);
				builder.AddSharedQuads1(p.left, p.right, color, color, uv1, uv2);
			}
		}
		// Saved so the next chunk continues the texture; on the single-quad path v is unchanged.
		lastUVoffset = uv;
		lastUVsign = Mathf.Sign(step);
	}
}
