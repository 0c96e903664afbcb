using UnityEngine;
using System;
using System.Collections.Generic;

// Builds the mesh of a track chunk out of strips and quads. The track, sidewall and extra sidewall generators lay
// their rows of points through it (Start... begins a strip with its first row, Add... adds the next row and the
// quads between the two rows); GetMesh writes the vertices, colours, uvs, normals and triangles into the mesh given
// to ReuseMesh (or made by CreateNewMesh) and leaves the builder empty for the next chunk.
// Every row lists its points from the left of the track to the right; the faces of a strip then look to the side
// the player sees: up from the floor, inwards in a cave, towards the track on a hill, outwards on a wall.
public class MeshBuilder {
	public enum TriangleOrder {
		Clockwise,
		Counterclockwise
	}

	// What a strip is: how many points a row holds and between which of them quads are laid
	private enum StripType {
		None,
		DefaultTrack,		// 4 points: left, left segment, right segment, right; 3 quads (the floor)
		SharedQuads1,		// 2 points; 1 quad
		SharedQuads4,		// 5 points; 4 quads
		SidewallWall,		// 4 points; the quads left of the 2nd and right of the 3rd point (the track lies between)
		SidewallHill		// as SidewallWall
	}

	private Mesh mesh;

	private List<Vector3> vertices = new List<Vector3>();
	private List<Color32> colors = new List<Color32>();
	private List<Vector2> uvs = new List<Vector2>();
	private List<int> triangles = new List<int>();

	// the strip being laid: its type and the index of the first vertex of its last two rows
	private StripType stripType = StripType.None;
	private int stripPreviousRow = -1;
	private int stripLastRow = -1;

	// the rows of the track floor (DefaultTrack and SharedQuads1 strips), whose normals may be set from outside
	private int trackFirstRow = -1;
	private int trackLastRow = -1;
	private int trackRowLength = 0;
	private bool hasTrackNormalEndpoints = false;
	private Vector3 trackStartNormal;
	private Vector3 trackEndNormal;

	public MeshBuilder() {
	}

	// The next mesh is written into a new Mesh
	public void CreateNewMesh() {
		mesh = new Mesh();
		Clear();
	}

	// The next mesh is written into this one (the chunk's mesh from its last use)
	public void ReuseMesh(Mesh mesh) {
		this.mesh = mesh;
		Clear();
	}

	public bool IsEmpty() {
		return triangles.Count == 0;
	}

	// Forgets everything laid so far
	public void Clear() {
		vertices.Clear();
		colors.Clear();
		uvs.Clear();
		triangles.Clear();
		stripType = StripType.None;
		stripPreviousRow = -1;
		stripLastRow = -1;
		trackFirstRow = -1;
		trackLastRow = -1;
		trackRowLength = 0;
		hasTrackNormalEndpoints = false;
	}

	// The normals of the first and the last row of the track floor: the track's own normals there, so that the
	// floor of this chunk is shaded as the floor of the chunks before and after it at the seams
	public void SetTrackNormalEndpoints(Vector3 startNormal, Vector3 endNormal) {
		trackStartNormal = startNormal;
		trackEndNormal = endNormal;
		hasTrackNormalEndpoints = true;
	}

	// Writes what was laid into the mesh and returns it; the builder is then empty
	public Mesh GetMesh() {
		if (mesh == null) mesh = new Mesh();

		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.colors32 = colors.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();

		if (hasTrackNormalEndpoints && trackFirstRow >= 0) {
			Vector3[] normals = mesh.normals;
			for (int i = 0; i < trackRowLength; i++) {
				normals[trackFirstRow + i] = trackStartNormal;
				normals[trackLastRow + i] = trackEndNormal;
			}
			mesh.normals = normals;
		}
		mesh.RecalculateBounds();

		Mesh result = mesh;
		Clear();
		return result;
	}

	#region Track floor
	public void StartDefaultTrack(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                              Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                              Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4) {
		StartStrip(StripType.DefaultTrack);
		AddRow4(v1, v2, v3, v4, c1, c2, c3, c4, uv1, uv2, uv3, uv4);
		MarkTrackRow(4);
	}

	public void AddDefaultTrack(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                            Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                            Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4) {
		ContinueStrip(StripType.DefaultTrack);
		AddRow4(v1, v2, v3, v4, c1, c2, c3, c4, uv1, uv2, uv3, uv4);
		AddStripQuad(0);
		AddStripQuad(1);
		AddStripQuad(2);
		MarkTrackRow(4);
	}

	public void StartSharedQuads1(Vector3 v1, Vector3 v2, Color32 c1, Color32 c2, Vector2 uv1, Vector2 uv2) {
		StartStrip(StripType.SharedQuads1);
		AddRow2(v1, v2, c1, c2, uv1, uv2);
		MarkTrackRow(2);
	}

	public void AddSharedQuads1(Vector3 v1, Vector3 v2, Color32 c1, Color32 c2, Vector2 uv1, Vector2 uv2) {
		ContinueStrip(StripType.SharedQuads1);
		AddRow2(v1, v2, c1, c2, uv1, uv2);
		AddStripQuad(0);
		MarkTrackRow(2);
	}
	#endregion

	#region Sidewalls
	public void StartSharedQuads4(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4, Vector3 v5,
	                              Color32 c1, Color32 c2, Color32 c3, Color32 c4, Color32 c5,
	                              Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv5) {
		StartStrip(StripType.SharedQuads4);
		AddRow5(v1, v2, v3, v4, v5, c1, c2, c3, c4, c5, uv1, uv2, uv3, uv4, uv5);
	}

	public void AddSharedQuads4(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4, Vector3 v5,
	                            Color32 c1, Color32 c2, Color32 c3, Color32 c4, Color32 c5,
	                            Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv5) {
		ContinueStrip(StripType.SharedQuads4);
		AddRow5(v1, v2, v3, v4, v5, c1, c2, c3, c4, c5, uv1, uv2, uv3, uv4, uv5);
		AddStripQuad(0);
		AddStripQuad(1);
		AddStripQuad(2);
		AddStripQuad(3);
	}

	public void StartSidewallWall(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                              Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                              Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4) {
		StartStrip(StripType.SidewallWall);
		AddRow4(v1, v2, v3, v4, c1, c2, c3, c4, uv1, uv2, uv3, uv4);
	}

	public void AddSidewallWall(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                            Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                            Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4) {
		ContinueStrip(StripType.SidewallWall);
		AddRow4(v1, v2, v3, v4, c1, c2, c3, c4, uv1, uv2, uv3, uv4);
		AddStripQuad(0);
		AddStripQuad(2);
	}

	public void StartSidewallHill(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                              Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                              Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4) {
		StartStrip(StripType.SidewallHill);
		AddRow4(v1, v2, v3, v4, c1, c2, c3, c4, uv1, uv2, uv3, uv4);
	}

	public void AddSidewallHill(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                            Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                            Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4) {
		ContinueStrip(StripType.SidewallHill);
		AddRow4(v1, v2, v3, v4, c1, c2, c3, c4, uv1, uv2, uv3, uv4);
		AddStripQuad(0);
		AddStripQuad(2);
	}
	#endregion

	// A quad of its own (Normal, Colour, Texcoord per corner), the corners v1..v4 in order around it; Clockwise
	// faces the side from which v1, v2, v3 run clockwise (as Unity shows front faces), Counterclockwise the other
	public void AddQuadNCT(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                       Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                       Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, TriangleOrder order) {
		int i = vertices.Count;
		AddVertex(v1, c1, uv1);
		AddVertex(v2, c2, uv2);
		AddVertex(v3, c3, uv3);
		AddVertex(v4, c4, uv4);

		if (order == TriangleOrder.Clockwise) {
			AddTriangle(i, i + 1, i + 2);
			AddTriangle(i, i + 2, i + 3);
		}
		else {
			AddTriangle(i, i + 2, i + 1);
			AddTriangle(i, i + 3, i + 2);
		}
	}

	#region Strips
	private void StartStrip(StripType type) {
		stripType = type;
		stripPreviousRow = -1;
		stripLastRow = -1;
	}

	private void ContinueStrip(StripType type) {
		if (stripType != type || stripLastRow < 0)
			throw new InvalidOperationException("MeshBuilder: Add" + type + " without Start" + type);
	}

	// quad between point 'column' and 'column + 1' of the row before the last one and of the last row
	private void AddStripQuad(int column) {
		int a = stripPreviousRow + column;
		int b = stripLastRow + column;
		AddTriangle(a, b, b + 1);
		AddTriangle(a, b + 1, a + 1);
	}

	private void MarkTrackRow(int rowLength) {
		if (trackFirstRow < 0) trackFirstRow = stripLastRow;
		trackLastRow = stripLastRow;
		trackRowLength = rowLength;
	}

	private void AddRow2(Vector3 v1, Vector3 v2, Color32 c1, Color32 c2, Vector2 uv1, Vector2 uv2) {
		int row = vertices.Count;
		AddVertex(v1, c1, uv1);
		AddVertex(v2, c2, uv2);
		EndRow(row);
	}

	private void AddRow4(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
	                     Color32 c1, Color32 c2, Color32 c3, Color32 c4,
	                     Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4) {
		int row = vertices.Count;
		AddVertex(v1, c1, uv1);
		AddVertex(v2, c2, uv2);
		AddVertex(v3, c3, uv3);
		AddVertex(v4, c4, uv4);
		EndRow(row);
	}

	private void AddRow5(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4, Vector3 v5,
	                     Color32 c1, Color32 c2, Color32 c3, Color32 c4, Color32 c5,
	                     Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv5) {
		int row = vertices.Count;
		AddVertex(v1, c1, uv1);
		AddVertex(v2, c2, uv2);
		AddVertex(v3, c3, uv3);
		AddVertex(v4, c4, uv4);
		AddVertex(v5, c5, uv5);
		EndRow(row);
	}

	// the row just added (its first vertex at 'row') becomes the strip's last row
	private void EndRow(int row) {
		stripPreviousRow = stripLastRow;
		stripLastRow = row;
	}
	#endregion

	private void AddVertex(Vector3 v, Color32 c, Vector2 uv) {
		vertices.Add(v);
		colors.Add(c);
		uvs.Add(uv);
	}

	private void AddTriangle(int a, int b, int c) {
		triangles.Add(a);
		triangles.Add(b);
		triangles.Add(c);
	}
}
