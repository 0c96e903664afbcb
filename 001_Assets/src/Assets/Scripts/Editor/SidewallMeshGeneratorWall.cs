/*
 * Builds a sidewall that hangs sideWallHeight straight down from both track edges, one row per
 * track point, and closes its ends with cap quads when the wall type or height changes between
 * chunks. GenerateMesh starts a strip at the first point and extends it by one row for each later
 * point, stepping the texture u coordinate along the track so that it bounces between the wall
 * rectangle's left and right edges. The static lastUVoffset and lastUVsign, shared by every
 * instance, carry that position from one chunk to the next; OnStartGeneratorType resets them when
 * the previous generator is missing or of another type.
 */
using UnityEngine;
using Dortanor.Data;

public class SidewallMeshGeneratorWall : SidewallMeshGenerator {
	/// <summary>
	/// Wall depth in world units; it is serialized and compared between neighbouring chunks to
	/// decide whether a cap is needed.
	/// </summary>
	[DataSerializable]
	public float sideWallHeight = 200;

	public SidewallMeshGeneratorWall() : base(SidewallMeshGeneratorType.Wall) {	
	}

	public override void Serialize(DataSerializer dataSerializer) {
		base.Serialize(dataSerializer);
		dataSerializer.Serialize("sideWallHeight", ref sideWallHeight);
	}

	static float lastUVoffset = 0;
	static float lastUVsign = 1;

	protected override void OnEndGeneratorType(SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		// A cap is drawn only on a change of type or height; the cast is reached only when the
		// types match, because || stops at the first true test.
		if (newSidewallMeshGenerator.type != type || ((SidewallMeshGeneratorWall)newSidewallMeshGenerator).sideWallHeight != sideWallHeight) {
			TrackPoint p0 = trackPoints[0];
			Color32 color = p0.sidewallColor;
			float minX = trackMaterial.WallTextureRect.x / 1024f;
			float maxX = (trackMaterial.WallTextureRect.xMax - 1) / 1024f;
			float minY = 1f - (trackMaterial.WallTextureRect.y / 1024f);
			float maxY = 1f - ((trackMaterial.WallTextureRect.yMax - 1) / 1024f);
			// Walls lower than WallTextureMinHeight use a proportional part of the texture height
			// instead of squashing it: with minY 0.9, maxY 0.5, height 100 and minimum height 200,
			// maxY becomes 0.7.
			if (sideWallHeight < trackMaterial.WallTextureMinHeight) maxY = minY + (maxY - minY) * (sideWallHeight / trackMaterial.WallTextureMinHeight);
			
			// All four corners share one u column, so the Lerp calls below return that same column
			// and each cap quad stretches a single texture column vertically.
			float uv = lastUVoffset;
			float l = Mathf.Lerp(minX, maxX, uv);
			Vector2 uv1 = new Vector2(l, minY);
			Vector2 uv2 = new Vector2(l, minY);
			Vector2 uv3 = new Vector2(l, maxY);
			Vector2 uv4 = new Vector2(l, maxY);

			// Three quads fill the cross-section at the first point: left edge to leftSegment,
			// rightSegment to right edge, and leftSegment to rightSegment, each extended opposite
			// the point's normal. Counterclockwise order here and clockwise at the start cap make
			// the two caps face opposite ways.
			builder.AddQuadNCT(
				p0.left, 					p0.leftSegment, 						p0.leftSegment + p0.normal * -sideWallHeight, p0.left + p0.normal * -sideWallHeight,
				color, color, color, color,
				uv1, 						Vector2.Lerp(uv1, uv2, (p0.left - p0.leftSegment).magnitude / p0.width),
				Vector2.Lerp(uv3, uv4, (p0.left - p0.leftSegment).magnitude / p0.width), uv3, MeshBuilder.TriangleOrder.Counterclockwise);

			builder.AddQuadNCT(
				p0.rightSegment, 				p0.right, 									p0.right + p0.normal * -sideWallHeight, p0.rightSegment + p0.normal * -sideWallHeight,
				color, color, color, color,

				Vector2.Lerp(uv1, uv2, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width),
				uv2,
				uv4, 
				Vector2.Lerp(uv3, uv4, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width),
				MeshBuilder.TriangleOrder.Counterclockwise);

			builder.AddQuadNCT(
				p0.leftSegment, 				p0.rightSegment, 								p0.rightSegment + p0.normal * -sideWallHeight, p0.leftSegment + p0.normal * -sideWallHeight,
				color, color, color, color,

				Vector2.Lerp(uv1, uv2, (p0.left - p0.leftSegment).magnitude / p0.width),
				Vector2.Lerp(uv1, uv2, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width), 
				Vector2.Lerp(uv3, uv4, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width),
				Vector2.Lerp(uv3, uv4, (p0.left - p0.leftSegment).magnitude / p0.width), MeshBuilder.TriangleOrder.Counterclockwise);
		}
	}

	protected override void OnStartGeneratorType(SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		// u restarts at the rectangle's left edge only when no generator came before or it was of
		// another type; a change of height alone keeps the running offset.
		if (lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != type) {
			lastUVoffset = 0;
			lastUVsign = 1;
		}

		// The null test comes first, so no start cap is drawn for the very first chunk. Here the
		// rectangle is normalized by the material's texture width and height.
		if (lastSidewallMeshGenerator != null && (lastSidewallMeshGenerator.type != type || ((SidewallMeshGeneratorWall)lastSidewallMeshGenerator).sideWallHeight != sideWallHeight)) {
			TrackPoint p0 = trackPoints[0];
			Color32 color = p0.sidewallColor;
			float minX = trackMaterial.WallTextureRect.x / trackMaterial.TextureWidth;
			float maxX = (trackMaterial.WallTextureRect.xMax - 1) / trackMaterial.TextureWidth;
			float minY = 1f - (trackMaterial.WallTextureRect.yMax / trackMaterial.TextureHight);
			float maxY = 1f - ((trackMaterial.WallTextureRect.y - 1) / trackMaterial.TextureHight);
			if (sideWallHeight < trackMaterial.WallTextureMinHeight) maxY = minY + (maxY - minY) * (sideWallHeight / trackMaterial.WallTextureMinHeight);

			float uv = lastUVoffset;
			float l = Mathf.Lerp(minX, maxX, uv);
			Vector2 uv1 = new Vector2(l, minY);
			Vector2 uv2 = new Vector2(l, minY);
			Vector2 uv3 = new Vector2(l, maxY);
			Vector2 uv4 = new Vector2(l, maxY);
			
			builder.AddQuadNCT(
				p0.left, 					p0.leftSegment, 						p0.leftSegment + p0.normal * -sideWallHeight, p0.left + p0.normal * -sideWallHeight,
				color, color, color, color,
				uv1, 						Vector2.Lerp(uv1, uv2, (p0.left - p0.leftSegment).magnitude / p0.width),
				Vector2.Lerp(uv3, uv4, (p0.left - p0.leftSegment).magnitude / p0.width), uv3, MeshBuilder.TriangleOrder.Clockwise);
			
			builder.AddQuadNCT(
				p0.rightSegment, 				p0.right, 									p0.right + p0.normal * -sideWallHeight, p0.rightSegment + p0.normal * -sideWallHeight,
				color, color, color, color,
				
				Vector2.Lerp(uv1, uv2, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width),
				uv2,
				uv4, 
				Vector2.Lerp(uv3, uv4, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width),
				MeshBuilder.TriangleOrder.Clockwise);
			
			builder.AddQuadNCT(
				p0.leftSegment, 				p0.rightSegment, 								p0.rightSegment + p0.normal * -sideWallHeight, p0.leftSegment + p0.normal * -sideWallHeight,
				color, color, color, color,
				
				Vector2.Lerp(uv1, uv2, (p0.left - p0.leftSegment).magnitude / p0.width),
				Vector2.Lerp(uv1, uv2, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width), 
				Vector2.Lerp(uv3, uv4, 1 - (p0.right -  p0.rightSegment).magnitude / p0.width),
				Vector2.Lerp(uv3, uv4, (p0.left - p0.leftSegment).magnitude / p0.width), MeshBuilder.TriangleOrder.Clockwise);
		}
	}

	protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
		int count = trackPoints.Length;
		TrackPoint p = trackPoints[0];
		Color32 color = p.sidewallColor;
		// The strip drops along world down, while the caps drop along the point normal.
		Vector3 down = Vector3.down * sideWallHeight;
		Vector3 downP0Left = p.left + down;
		Vector3 downP0Right = p.right + down;
		float minX = trackMaterial.WallTextureRect.x / 1024f;
		float maxX = (trackMaterial.WallTextureRect.xMax - 1) / 1024f;
		float minY = 1f - (trackMaterial.WallTextureRect.y / 1024f);
		float maxY = 1f - ((trackMaterial.WallTextureRect.yMax - 1) / 1024f);
		if (sideWallHeight < trackMaterial.WallTextureMinHeight) maxY = minY + (maxY - minY) * (sideWallHeight / trackMaterial.WallTextureMinHeight);

		// One sweep of u covers len points: a WallTextureLen of 40 gives len 5 and a step of 0.2
		// in the stored direction, so u runs 0, 0.2 … 1 and then back toward 0.
		int len = Mathf.CeilToInt(trackMaterial.WallTextureLen / 8f);
		float step = 1f / len * lastUVsign;
		
		float uv = lastUVoffset;
		float l = Mathf.Lerp(minX, maxX, uv);
		Vector2 uv1 = new Vector2(l, minY);
		Vector2 uv2 = new Vector2(l, minY);
		Vector2 uv3 = new Vector2(l, maxY);
		Vector2 uv4 = new Vector2(l, maxY);
		
		builder.StartSidewallWall(downP0Left, p.left, p.right, downP0Right, color, color, color, color, uv3, uv1, uv2, uv4);
		for (int i = 1; i < count; i++) {
			p = trackPoints[i];
			color = p.sidewallColor;
			uv += step;
			// Values within 0.01 of an end snap to it and reverse the step, so u stays within
			// [0,1] and float drift is absorbed.
			if (uv >= 0.99f) {
				uv = 1;
				step = -step;
			} else if (uv <= 0.01f) {
				uv = 0;
				step = -step;
			}
			l = Mathf.Lerp(minX, maxX, uv);
			uv1 = new Vector2(l, minY);
			uv2 = new Vector2(l, minY);
			uv3 = new Vector2(l, maxY);
			uv4 = new Vector2(l, maxY);
			downP0Left = p.left + down;
			downP0Right = p.right + down;
			builder.AddSidewallWall(downP0Left, p.left, p.right, downP0Right, color, color, color, color, uv3, uv1, uv2, uv4);
		}
		// Saved so that the next chunk's wall continues the texture where this one stopped.
		lastUVoffset = uv;
		lastUVsign = Mathf.Sign(step);
	}

}
