/*
 * Builds an arched cave roof over the track for one chunk. At every track point a five-vertex
 * cross-section runs from the right track edge to a raised right point, up to a peak above the
 * middle, down to a raised left point and back to the left edge. MeshBuilder joins consecutive
 * sections into quads. The u coordinates split the texture width by the lengths of the four
 * profile segments at the first point. The v coordinate walks back and forth between the
 * rectangle's edges, with its position kept in static fields across Cave chunks. Entering from
 * another sidewall type adds a cave entrance decoration.
 */
using UnityEngine;

using Howin;

public class SidewallMeshGeneratorCave : SidewallMeshGenerator {
    [DataSerializable]
    public float roofWidthPercent = 1.0f;
    [DataSerializable]
    public float roofHeight = 5;
    [DataSerializable]
    public float transitionWallSize = 400;

    public SidewallMeshGeneratorCave() : base(SidewallMeshGeneratorType.Cave) {
	hasRightWall = hasLeftWall = hasCeiling = true;
    }

    public override void Serialize(DataSerializer dataSerializer) {
	base.Serialize(dataSerializer);

	dataSerializer.Serialize("roofWidthPercent", ref roofWidthPercent);
	dataSerializer.Serialize("roofHeight", ref roofHeight);
	dataSerializer.Serialize("transitionWallSize", ref transitionWallSize);
    }

    /// <summary>
    /// Shared by every Cave instance: where the v walk stopped in the last Cave chunk.
    /// </summary>
    private static float lastUVoffset = 0;
    private static float lastUVsign = 1;

    protected override void OnStartGeneratorType(SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	// The first chunk, or the first after another sidewall type, restarts the walk at offset 0
	// moving forward.
	if (lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != type) {
	    lastUVoffset = 0;
	    lastUVsign = 1;
	}
	// Only a real type change adds the entrance; the very first chunk, with no previous generator,
	// gets none.
	if (lastSidewallMeshGenerator != null && lastSidewallMeshGenerator.type != type) {
	    ItemReference itemRef = new ItemReference();
	    itemRef.itemId = "caveentrance";
	    chunk.AddExtraDecoration(itemRef);
	}
    }

    protected override void OnEndGeneratorType(SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
    }

    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	TrackPoint trackPoint = trackPoints[0];
	Color32 blendColor = trackPoint.sidewallColor;
	int num = trackPoints.Length;

	//floor
	float inset = (trackPoint.right - trackPoint.left).magnitude * (1 - roofWidthPercent) * 0.5f;
	//floor position left
	Vector3 floorPointLeft = trackPoint.left + trackPoint.tangent * inset + trackPoint.normal * trackPoint.height;
	//floor position right
	Vector3 floorPointRight = trackPoint.right - trackPoint.tangent * inset + trackPoint.normal * trackPoint.height;
	//floor position center
	Vector3 floorPointCenter = (floorPointRight + floorPointLeft)*0.5f + trackPoint.normal * roofHeight;
	
	// These are the lengths of the four profile segments from the left edge to the right edge, and
	// they set where the inner vertices fall in u. For example, segments of 10, 20, 20 and 10 give
	// dist 60, which puts u21 at 1/6 and u22 at 5/6 of the way across, with u23 halfway between
	// them.
	float distToFloorPosLeft = Vector3.Distance(trackPoint.left, floorPointLeft);
	float distFloorPosLeftToCenter = Vector3.Distance(floorPointLeft, floorPointCenter);
	float distFloorPosCenterToRight = Vector3.Distance(floorPointCenter, floorPointRight);
	float distToFloorPosRight = Vector3.Distance(floorPointRight, trackPoint.right);
	float dist = distToFloorPosLeft + distFloorPosLeftToCenter + distFloorPosCenterToRight + distToFloorPosRight;

	float TRACK_TEXTURE_LEN = trackMaterial.CaveTextureLen;
	
	// The pixel rectangle is converted to 0..1 UVs by the texture size; the −1 takes the last
	// pixel column or row, and 1 − y flips rows into v.
	float u11 = trackMaterial.CaveTextureRect.x / trackMaterial.TextureWidth;
	float u12 = (trackMaterial.CaveTextureRect.xMax-1.0f) / trackMaterial.TextureWidth;
	float v12 = 1.0f - (trackMaterial.CaveTextureRect.yMax-1.0f) / trackMaterial.TextureHight;
	float v11 = 1.0f - trackMaterial.CaveTextureRect.y / trackMaterial.TextureHight;
	
	float offset = lastUVoffset;
	
	float v = Mathf.Lerp(v12, v11, offset);
	
	// With no length given, the per-point v step comes from the rectangle's aspect and the profile
	// length. Width 256, height 128 and dist 60 give 8·256 / (128·60) ≈ 0.27.
	if (TRACK_TEXTURE_LEN <= 0) {
		//wan'na get this shared vertex to fit into whole number
		TRACK_TEXTURE_LEN = 8.0f * (trackMaterial.CaveTextureRect.width) / ((trackMaterial.CaveTextureRect.height) * dist);
	}
	
	float u21 = Mathf.Lerp(u11, u12, distToFloorPosLeft/dist);
	float u22 = Mathf.Lerp(u11, u12, 1 - distToFloorPosRight/dist);
	float u23 = Mathf.Lerp(u21, u22, 0.5f);
	
	Vector2 uv1 = new Vector2(u11, v);
	Vector2 uv2 = new Vector2(u12, v);
	Vector2 uv21 = new Vector2(u21, v);
	Vector2 uv22 = new Vector2(u22, v);
	Vector2 uv23 = new Vector2(u23, v);
	
	builder.StartSharedQuads4(trackPoint.right, floorPointRight, floorPointCenter, floorPointLeft, trackPoint.left, blendColor, blendColor, blendColor, blendColor, blendColor, uv2, uv22, uv23, uv21, uv1);
	
	// segment
	for(int i = 1; i < num; i++) {
	    trackPoint = trackPoints[i];
	    blendColor = trackPoint.sidewallColor;
	    
	    // TRACK_TEXTURE_LEN serves as the v step per track point. It bounces between 0 and 1,
	    // snapping to an end and reversing within 0.01 of it.
	    offset += TRACK_TEXTURE_LEN;
	    if (offset >= 0.99f) {
		offset = 1;
		TRACK_TEXTURE_LEN = -TRACK_TEXTURE_LEN;
	    }
	    else if (offset <= 0.01f) {
		offset = 0;
		TRACK_TEXTURE_LEN = -TRACK_TEXTURE_LEN;
	    }

	    v = Mathf.Lerp(v12, v11, offset);

		uv1 = new Vector2(u11, v);
		uv2 = new Vector2(u12, v);
	
		uv21 = new Vector2(u21, v);
		uv22 = new Vector2(u22, v);
		uv23 = new Vector2(u23, v);
	
	    //compute floor positions
	    dist = (trackPoint.right - trackPoint.left).magnitude * (1 - roofWidthPercent) * 0.5f;
	    floorPointLeft = trackPoint.left + trackPoint.tangent * dist + trackPoint.normal * trackPoint.height;
	    floorPointRight = trackPoint.right - trackPoint.tangent * dist + trackPoint.normal * trackPoint.height;
	    floorPointCenter = floorPointLeft + (floorPointRight - floorPointLeft) * 0.5f + trackPoint.normal * roofHeight;
	    
	    builder.AddSharedQuads4(trackPoint.right, floorPointRight, floorPointCenter, floorPointLeft, trackPoint.left, blendColor, blendColor, blendColor, blendColor, blendColor, uv2, uv22, uv23, uv21, uv1);
	    
	}
	// Saved so the next Cave chunk resumes the v walk from here.
	lastUVoffset = offset;
	lastUVsign = Mathf.Sign(TRACK_TEXTURE_LEN);
    }
}
