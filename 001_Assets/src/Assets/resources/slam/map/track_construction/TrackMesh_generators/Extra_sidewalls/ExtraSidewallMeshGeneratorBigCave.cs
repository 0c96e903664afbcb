/*
 * Builds a large tunnel shell around the track for one chunk. At every fourth track point, and at
 * the last one, it makes a five-vertex cross-section: from a low point on the right, up the right
 * side, over a peak above the track middle, and down the left side. MeshBuilder joins consecutive
 * sections into strips of quads. The v coordinate walks back and forth between the edges of the
 * cave texture rectangle. Static fields carry that walk across chunks, and OnStartGeneratorType
 * restarts it when there was no previous chunk or it used another type.
 */
using UnityEngine;
using System;

using Howin;

public class ExtraSidewallMeshGeneratorBigCave : ExtraSidewallMeshGenerator {
    /// <summary>
    /// Only every fourth track point gets a cross-section, plus the last point of the chunk.
    /// </summary>
    const int MESH_GENERATION_STEP = 4;
	
    [DataSerializable]
    public float width = 200;
    [DataSerializable]
    public float heightAboveFloorMiddle = 30;
    [DataSerializable]
    public float heightAboveFloor = 100;
    [DataSerializable]
    public float heightBelowFloor = 300;

    public ExtraSidewallMeshGeneratorBigCave() : base(ExtraSidewallMeshGeneratorType.BigCave) {
    }

    public override void Serialize(DataSerializer dataSerializer) {
	base.Serialize(dataSerializer);

	dataSerializer.Serialize("width", ref width);
	dataSerializer.Serialize("heightAboveFloor", ref heightAboveFloor);
	dataSerializer.Serialize("heightAboveFloorMiddle", ref heightAboveFloorMiddle);
	dataSerializer.Serialize("heightBelowFloor", ref heightBelowFloor);
    }

    /// <summary>
    /// Shared by every BigCave instance: where the v walk (0..1) stopped in the last BigCave chunk,
    /// and in which direction.
    /// </summary>
    private static float lastUVoffset = 0;
    private static float lastUVsign = 1;

    protected override void OnStartGeneratorType(ExtraSidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	// With no previous chunk, or one of another extra sidewall type, the walk restarts at offset 0
	// moving forward; after another BigCave the saved state is kept.
	if (lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != type) {
	    lastUVoffset = 0;
	    lastUVsign = 1;
	}
    }

    protected override void OnEndGeneratorType(ExtraSidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
    }

    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	int num = trackPoints.Length;

	TrackPoint trackPoint = trackPoints[0];
	Color32 blendColor = trackPoint.sidewallColor;
	
	// The vertical part is dropped and the vector renormalised, so the sideways offset of width is
	// horizontal and the walls hang along Vector3.up.
	Vector3 tangent2d = trackPoint.tangent;
	tangent2d.y = 0;
	tangent2d.Normalize();
	
	// With the defaults, the side points sit 200 units either side at +30, the peak at +130 above
	// the track point, and the floor points at 30 − 100 − 300 = −370.
	Vector3 pointRight = trackPoint.position + tangent2d * width + Vector3.up * heightAboveFloorMiddle;
	Vector3 pointLeft = trackPoint.position - tangent2d * width + Vector3.up * heightAboveFloorMiddle;
	Vector3 pointUp = pointRight + (pointLeft - pointRight) * 0.5f + Vector3.up * heightAboveFloor;
	Vector3 floorPointRight = pointRight - Vector3.up * (heightAboveFloor + heightBelowFloor);
	Vector3 floorPointLeft = pointLeft - Vector3.up * (heightAboveFloor + heightBelowFloor);

	// UVs come from a pixel rectangle in an atlas taken as 1024 pixels square; the −1 takes the
	// last pixel column or row, and 1 − y flips rows into v.
	float u11 = trackMaterial.BigCaveTextureRect.x / 1024.0f;
	float u12 = (trackMaterial.BigCaveTextureRect.xMax-1.0f) / 1024.0f;
	float v12 = 1.0f - trackMaterial.BigCaveTextureRect.y / 1024.0f;
	float v11 = 1.0f - (trackMaterial.BigCaveTextureRect.yMax-1.0f) / 1024.0f;
	
	// The walk between the v edges takes h sections. With BigCaveTextureLen 100, h = ceil(100/32)
	// = 4 and step = ±0.25, with the sign taken from the saved direction.
	int h = Mathf.CeilToInt(trackMaterial.BigCaveTextureLen / 32.0f);
	float step = 1.0f/h * lastUVsign;
	float offset = lastUVoffset;
	
	float v = Mathf.Lerp(v12, v11, offset);
	
	Vector2 uv1 = new Vector2(u11, v);
	Vector2 uv2 = new Vector2(u12, v);
	
	// Inner u values are inset from both edges by the BigCaveTextureWall fraction, so the walls
	// use the outer bands; the peak takes u33, halfway between them.
	float u31 = Mathf.Lerp(u11, u12, trackMaterial.BigCaveTextureWall);
	float u32 = Mathf.Lerp(u11, u12, 1.0f - trackMaterial.BigCaveTextureWall);
	float u33 = Mathf.Lerp(u31, u32, 0.5f);
	Vector2 uvMiddle1 = new Vector2(u31, v);
	Vector2 uvMiddle2 = new Vector2(u32, v);
	Vector2 uvMiddleMiddle = new Vector2(u33, v);
	
	builder.StartSharedQuads4(floorPointRight, pointRight, pointUp, pointLeft, floorPointLeft, blendColor, blendColor, blendColor, blendColor, blendColor, uv2, uvMiddle2, uvMiddleMiddle, uvMiddle1, uv1);
	
	// segment
	for(int i = MESH_GENERATION_STEP; i < num || (num-1)% MESH_GENERATION_STEP != 0; i += MESH_GENERATION_STEP) {
	    // The loop goes on past the end while the last index num−1 is not a multiple of 4, then
	    // clamps i to num−1 and stops after it. With num = 10 it visits 4, 8, then 12 becomes 9.
	    // With num = 9 it stops after 8, which is already last. With num = 1 no section is added.
	    bool breakAfter = false;
	    
	    if (i >= num) {
		// we still have some trackpoints left, but how many
		i = num - 1;
		breakAfter = true;
	    }
	
	    trackPoint = trackPoints[i];
	    blendColor = trackPoint.sidewallColor;
	    
	    offset += step;
	    // The offset bounces between 0 and 1, snapping to an end and reversing within 0.01 of it.
	    // Starting at 0 with step 0.25, it runs 0.25, 0.5, 0.75, 1, 0.75, and so on.
	    if (offset >= 0.99f) {
		offset = 1;
		step = -step;
	    }
	    else if (offset <= 0.01f) {
		offset = 0;
		step = -step;
	    }

	    v = Mathf.Lerp(v12, v11, offset);

	    uv1 = new Vector2(u11, v);
		uv2 = new Vector2(u12, v);
	
		uvMiddle1 = new Vector2(u31, v);
		uvMiddle2 = new Vector2(u32, v);
		uvMiddleMiddle = new Vector2(u33, v);
	    
	    tangent2d = trackPoint.tangent;
	    tangent2d.y = 0;
	    tangent2d.Normalize();
	    
	    pointRight = trackPoint.position + tangent2d * width + Vector3.up * heightAboveFloorMiddle;
		pointLeft = trackPoint.position - tangent2d * width + Vector3.up * heightAboveFloorMiddle;
		pointUp = pointRight + (pointLeft - pointRight) * 0.5f + Vector3.up * heightAboveFloor;
		floorPointRight = pointRight - Vector3.up * (heightAboveFloor + heightBelowFloor);
		floorPointLeft = pointLeft - Vector3.up * (heightAboveFloor + heightBelowFloor);
	    
	    builder.AddSharedQuads4(floorPointRight, pointRight, pointUp, pointLeft, floorPointLeft, blendColor, blendColor, blendColor, blendColor, blendColor, uv2, uvMiddle2, uvMiddleMiddle, uvMiddle1, uv1);
	    
	    if (breakAfter) {
		break;
	    }
	}
	// Saved so the next BigCave chunk resumes the walk from here.
	lastUVoffset = offset;
	lastUVsign = Mathf.Sign(step);
    }
}
