/*
 * Base type for the sidewall geometry of a track chunk. The public GenerateMesh finds the previous
 * chunk's sidewall generator. When that is a different object, it runs the old one's
 * OnEndGeneratorType and then this one's OnStartGeneratorType, before the protected GenerateMesh
 * builds the chunk. Here those hooks and the mesh step are empty. The class also holds a selection
 * probability, which subclasses save by calling base.Serialize.
 */
using UnityEngine;

using Howin;

public class SidewallMeshGenerator : IDataSerializable {
    public SidewallMeshGeneratorType type = SidewallMeshGeneratorType.None;
    /// <summary>
    /// These flags record which surfaces the generator produces. They are false here; subclass
    /// constructors set them (Cave sets all three, Hill both walls).
    /// </summary>
    public bool hasLeftWall = false;
    public bool hasRightWall = false;
    public bool hasCeiling = false;
    [DataSerializable]
    public float probability = 1;

    public SidewallMeshGenerator(SidewallMeshGeneratorType type) {
	this.type = type;
    }

    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk) {
	SidewallMeshGenerator lastSidewallMeshGenerator = null;
	if (lastChunk != null)
	    lastSidewallMeshGenerator = lastChunk.sidewallMeshGenerator;
	    
	SidewallMeshGenerator newSidewallMeshGenerator = this;

	// Compared by reference, so another instance of the same type still runs the hooks; subclasses
	// check type to tell a real change.
	if (lastSidewallMeshGenerator != newSidewallMeshGenerator) {
	    if (lastSidewallMeshGenerator != null)
		lastSidewallMeshGenerator.OnEndGeneratorType(newSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);

	    newSidewallMeshGenerator.OnStartGeneratorType(lastSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);
	}

	GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    protected virtual void OnStartGeneratorType(SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {

    }
    protected virtual void OnEndGeneratorType(SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {

    }

    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
    }

    public virtual void Serialize(DataSerializer dataSerializer) {
	dataSerializer.Serialize("probability", ref probability);
    }
}
