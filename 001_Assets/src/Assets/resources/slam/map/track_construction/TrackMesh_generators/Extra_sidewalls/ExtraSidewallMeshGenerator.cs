/*
 * Base type for the extra sidewall geometry a track chunk can carry. The public GenerateMesh finds
 * the previous chunk's extra sidewall generator. When that is a different object, it runs the old
 * one's OnEndGeneratorType and then this one's OnStartGeneratorType, and only then calls the
 * protected GenerateMesh for the chunk. Here the hooks, the mesh step and Serialize are all empty,
 * so a plain None generator adds nothing.
 */
using UnityEngine;

using Howin;

public class ExtraSidewallMeshGenerator : IDataSerializable {
    public ExtraSidewallMeshGeneratorType type = ExtraSidewallMeshGeneratorType.None;

    public ExtraSidewallMeshGenerator(ExtraSidewallMeshGeneratorType type) {
	this.type = type;
    }

    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk) {
	ExtraSidewallMeshGenerator lastSidewallMeshGenerator = null;
	if (lastChunk != null)
	    lastSidewallMeshGenerator = lastChunk.extraSidewallMeshGenerator;
	    
	ExtraSidewallMeshGenerator newSidewallMeshGenerator = this;

	// Compared by reference, so a separate instance of the same type still triggers both hooks;
	// subclasses compare type to tell a real change.
	if (lastSidewallMeshGenerator != newSidewallMeshGenerator) {
	    if (lastSidewallMeshGenerator != null)
		lastSidewallMeshGenerator.OnEndGeneratorType(newSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);

	    newSidewallMeshGenerator.OnStartGeneratorType(lastSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);
	}

	GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    protected virtual void OnStartGeneratorType(ExtraSidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {

    }
    protected virtual void OnEndGeneratorType(ExtraSidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {

    }

    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
    }


    public virtual void Serialize(DataSerializer dataSerializer) {
    }
}
