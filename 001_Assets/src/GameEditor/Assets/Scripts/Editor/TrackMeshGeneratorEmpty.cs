/// <summary>
/// Adds no geometry and reports hasFloor as false.
/// </summary>
public class TrackMeshGeneratorEmpty : TrackMeshGenerator {
	public TrackMeshGeneratorEmpty() : base(TrackMeshGeneratorType.Empty) {	
		hasFloor = false;
	}
	
	protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
	}
}
