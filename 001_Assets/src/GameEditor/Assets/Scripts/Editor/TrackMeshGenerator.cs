/*
 * Base for floor mesh generators. The public GenerateMesh compares this generator with the
 * previous chunk's; on a change it calls the old generator's OnEndGeneratorType and then this
 * one's OnStartGeneratorType, and in every case it finishes with the virtual GenerateMesh that
 * subclasses override.
 */
using Dortanor.Data;
using UnityEngine;

public class TrackMeshGenerator : IDataSerializable {
	public TrackMeshGeneratorType type = TrackMeshGeneratorType.None;
	public float probability = 1;
	public bool hasFloor = true;

	public TrackMeshGenerator(TrackMeshGeneratorType type) {
		this.type = type;
	}

	public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk) {
		TrackMeshGenerator lastGen = null;
		if (lastChunk != null) lastGen = lastChunk.trackMeshGenerator;
		TrackMeshGenerator gen = this;
		// The comparison is by reference, so a different instance of the same type still triggers
		// both hooks. A null lastChunk gives a null lastGen, so only the start hook runs.
		if (lastGen != gen) {
			if (lastGen != null) lastGen.OnEndGeneratorType(gen, builder, trackPoints, trackMaterial, chunk);
			gen.OnStartGeneratorType(lastGen, builder, trackPoints, trackMaterial, chunk);
		}
		GenerateMesh(builder, trackPoints, trackMaterial, chunk);
	}

	protected virtual void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	}

	protected virtual void OnEndGeneratorType(TrackMeshGenerator newTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	}

	protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	}

	/// <summary>
	/// Only probability is written or read; type comes from the factory that constructs the
	/// instance.
	/// </summary>
	public void Serialize(DataSerializer dataSerializer) {
		dataSerializer.Serialize("probability", ref probability);
	}
}
