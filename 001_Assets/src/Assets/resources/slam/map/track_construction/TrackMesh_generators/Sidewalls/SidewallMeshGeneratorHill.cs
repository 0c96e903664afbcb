/*
 * Builds sloped hillside walls on both sides of the track for one chunk. At each track point four
 * vertices run from an outer left point, over the left and right track edges, to an outer right
 * point. Each outer point lies sidewallLength from its edge and is tilted up by sidewallAngle.
 * When the previous chunk also used Hill, the slope length blends linearly from that chunk's
 * length to this one's. Meanwhile v walks back and forth across the hill texture, with its
 * position kept in static fields between Hill chunks.
 */
using UnityEngine;

using Howin;

public class SidewallMeshGeneratorHill : SidewallMeshGenerator {
    /// <summary>
    /// This is the slope length at the chunk's first point. It is not serialized and is set by
    /// OnStartGeneratorType before the mesh step.
    /// </summary>
    private float sidewallLengthFrom;
    [DataSerializable]
    public float sidewallLength = 200;
    [DataSerializable]
    public float sidewallAngle = 15;
    [DataSerializable]
    public float transitionWallHeight = 200;

    public SidewallMeshGeneratorHill() : base(SidewallMeshGeneratorType.Hill) {
	hasLeftWall = hasRightWall = true;
    }

    public override void Serialize(DataSerializer dataSerializer) {
	base.Serialize(dataSerializer);

	// Saved under the keys sideWallLength and sideWallAngle, whose spelling differs from the field
	// names.
	dataSerializer.Serialize("sideWallLength", ref sidewallLength);
	dataSerializer.Serialize("sideWallAngle", ref sidewallAngle);
	dataSerializer.Serialize("transitionWallHeight", ref transitionWallHeight);
    }

    private static float lastUVoffset = 0;
    private static float lastUVsign = 1;

    protected override void OnEndGeneratorType(SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
    }

    protected override void OnStartGeneratorType(SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	if (lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != type) {
	    lastUVoffset = 0;
	    lastUVsign = 1;
	}

	// After another Hill generator, start from its length so the slope does not jump at the chunk
	// seam; otherwise the slope stays constant.
	if (lastSidewallMeshGenerator != null && lastSidewallMeshGenerator.type == type) {
	    sidewallLengthFrom = ((SidewallMeshGeneratorHill)lastSidewallMeshGenerator).sidewallLength;
	}
	else {
	    sidewallLengthFrom = sidewallLength;
	}
    }

    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	TrackPoint trackPoint = trackPoints[0];
	Color32 blendColor = trackPoint.sidewallColor;
	int num = trackPoints.Length;
	
	//sidewall hill

	float x1 = trackMaterial.HillFromX;
	float x2 = trackMaterial.HillToX;
	float y1 = trackMaterial.HillFromY;
	float y2 = trackMaterial.HillToY;

	float step = trackMaterial.HillStep;
	
	//use to offset textures 
	float offset = lastUVoffset;
	
	//set current texture
	float v = Mathf.Lerp(y1, y2, offset);
	
	// Track edges use HillFromX and outer points HillToX, so u runs across the slope; all four
	// vertices share one v.
	Vector2 uv1 = new Vector2(x1, v);
	Vector2 uv2 = new Vector2(x1, v);
	Vector2 uv3 = new Vector2(x2, v);
	Vector2 uv4 = new Vector2(x2, v);
	
	
	float cos = Mathf.Cos(Mathf.Deg2Rad * sidewallAngle);
	float sin = Mathf.Sin(Mathf.Deg2Rad * sidewallAngle);

	float dist = sidewallLengthFrom;
	// Linear change per point: going from 200 to 300 over 11 points adds 10 each time.
	float distAddAmount = (sidewallLength - sidewallLengthFrom) / (num-1);
	
	float hillWallLenX = sidewallLengthFrom * cos;
	float heighAmount = sidewallLengthFrom * sin;
	// The outer point is pushed out sideways by length·cos and up the normal by length·sin. A
	// length of 200 at 15° gives about 193.2 out and 51.8 up.
	Vector3 point1 = trackPoint.left - trackPoint.tangent * hillWallLenX + trackPoint.normal * heighAmount;
	Vector3 point4 = trackPoint.right + trackPoint.tangent * hillWallLenX + trackPoint.normal * heighAmount;
	builder.StartSidewallHill (point1, trackPoint.left, trackPoint.right, point4, blendColor, blendColor, blendColor, blendColor, uv3, uv1, uv2, uv4);
	
	for(int i = 1; i < num; i++) {
	    trackPoint = trackPoints[i];
	    blendColor = trackPoint.sidewallColor;
	    
	    // At a bound the offset steps back instead of clamping. Offset 0.9 with step 0.2 would
	    // pass 1, so it becomes 0.7 and the step becomes −0.2.
	    if (offset + step > 1 || offset + step < 0) {
		offset -= step;
		step = -step;
	    }
	    else {
		offset += step;
	    }
	    
	    // update current texture
	    v = Mathf.Lerp(y1, y2, offset);
	    
	    uv1 = new Vector2(x1, v);
	    uv2 = new Vector2(x1, v);
	    uv3 = new Vector2(x2, v);
	    uv4 = new Vector2(x2, v);
	    
	    dist+=distAddAmount;
	    hillWallLenX = dist * cos;
	    heighAmount = dist * sin;
	    point1 = trackPoint.left - trackPoint.tangent * hillWallLenX + trackPoint.normal * heighAmount;
	    point4 = trackPoint.right + trackPoint.tangent * hillWallLenX + trackPoint.normal * heighAmount;


	    builder.AddSidewallHill (point1, trackPoint.left, trackPoint.right, point4, blendColor, blendColor, blendColor, blendColor, uv3, uv1, uv2, uv4);
	}
	// Saved so the next Hill chunk resumes the v walk from here.
	lastUVoffset = offset;
	lastUVsign = Mathf.Sign(step);
    }
}
