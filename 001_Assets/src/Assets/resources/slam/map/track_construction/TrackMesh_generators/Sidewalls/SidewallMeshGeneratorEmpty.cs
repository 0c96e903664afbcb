/*
 * Sidewall generator of type Empty whose mesh step adds no geometry and which sets no wall or
 * ceiling flags.
 */
using UnityEngine;

using Howin;

public class SidewallMeshGeneratorEmpty : SidewallMeshGenerator {
    public SidewallMeshGeneratorEmpty() : base(SidewallMeshGeneratorType.Empty) {

    }

    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
    }
}
