/*
 * Builds a rectangular-section tube mesh along a Spline from a rail segment's path and uses it for
 * both the renderer and the collider. InitRail copies the path positions, refreshes the spline and
 * builds the mesh. On STANDARD quality it also restarts four particle effects spaced along the
 * spline, which Awake creates once. When an avatar collides, the collider becomes a trigger and
 * the contact distance is stored; leaving the trigger makes it solid again. OnReset detaches the
 * mesh, while DrawEditorRail draws a fresh mesh on each call without touching the components.
 */
using Howin.CSVData;
using UnityEngine;
using System.Collections.Generic;

public class RailNew : RailBase
{
    private const int NUMBER_OF_FACES = 4;
    private const int NUMBER_OF_PARTICLES = 4;
    private const float COLLIDER_SCALE = 1.5f;
    private const float QUALITY_LOD_FOR_COLLIDER = 0.5f;

    /// <summary>
    /// Full width (x) and height (y) of the cross-section. GetMesh halves each to place the corners
    /// around every spline point, and GetMeshHeight returns y.
    /// </summary>
    public Vector2 meshSize = new Vector2 (2.0f, 0.8f);
    public Spline spline = new Spline ();
    public Material railMaterial;

    private Transform transf;
    private float disFromContactPoint = 0.0f;
    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    private MeshCollider meshCollider;
    private RailParticleEffect[] particles;

    /// <summary>
    /// Local path points from the last UpdateMesh. GetDistanceFromContactPoint reads index 1 and
    /// returns 0 while this is null or holds fewer than two points.
    /// </summary>
    private Vector3[] path;

    public override void Awake ()
    {
        base.Awake ();
        transf = transform;
        meshRenderer = GetComponent<MeshRenderer>();
        meshFilter = GetComponent<MeshFilter>();
        meshCollider = GetComponent<MeshCollider>();
        // Particles exist only at STANDARD quality. Otherwise particles stays null and
        // PopulateParticles does nothing.
        if (QualityManager.GetQuality () == Quality.STANDARD) {
            particles = new RailParticleEffect[NUMBER_OF_PARTICLES];
            for(int i = 0; i < NUMBER_OF_PARTICLES; i++){
                GameObject go = Instantiate (ParticleSystemManager.Instance.railParticles.gameObject) as GameObject;
                particles [i] =  go.AddComponent<RailParticleEffect> ();
                // Start is called by hand right after AddComponent, so the effect's ParticleSystem
                // and transform are cached before PopulateParticles calls Init. Unity still calls
                // Start again before the effect's first Update, which runs Init again.
                particles[i].Start ();
                particles[i].transform.parent = trans;
            }
        }
    }

    public override void InitRail (SegmentItemReferenceRail itemReference)
    {
        Vector3[] splinePath = new Vector3[itemReference.path.Length];
        for (int i = 0 ; i < itemReference.path.Length ; i ++){
            splinePath [i] = itemReference.path [i].position;
        }
        UpdateMesh (splinePath, itemReference.splineStepCount);
        PopulateParticles (itemReference.splineStepCount / 2);
    }

    protected override void OnReset ()
    {
        // Clearing both shared meshes leaves the rail with no visible surface or collision until
        // InitRail builds a new mesh.
        meshCollider.sharedMesh = null;
        meshFilter.sharedMesh = null;
    }

    private void UpdateMesh (Vector3[] points, int splineStepCount)
    {
        path = points;
        spline.Update (points);
        Mesh mesh = GetMesh (splineStepCount, meshSize);
        meshRenderer.sharedMaterial = railMaterial;
        meshFilter.sharedMesh = mesh;
        meshCollider.sharedMesh = mesh;
        // A newly built rail starts solid; OnCollisionEnterWithAvatar later switches it to a
        // trigger.
        meshCollider.isTrigger = false;
    }

    private void PopulateParticles (int spSegmentCount)
    {
        if (particles != null) {
            for (int i = 0; i < NUMBER_OF_PARTICLES; i ++) {
                particles [i].spline = spline;
                // Offsets are 0, 0.25, 0.5 and 0.75, so the four effects start a quarter of the
                // spline apart.
                particles [i].offset = (float)i * 1.0f / (float)NUMBER_OF_PARTICLES;
                particles[i].Init();
            }
        }
    }

    /// <summary>
    /// Emits spSegmentCount cross-sections of four corners each, evenly spaced by distance along
    /// the spline. Each section is joined to the previous one by eight side triangles, and the
    /// first and last sections each get a two-triangle cap. For three sections that is 12 vertices
    /// and 2 + 8×2 + 2 = 20 triangles (60 indices). Corners are fixed offsets in local X and Y, so
    /// the rectangle does not turn to follow the spline's direction.
    /// </summary>
    private Mesh GetMesh (int spSegmentCount, Vector2 meshSizeVal)
    {
        float halfMeshWidth = meshSizeVal.x * 0.5f;
        float halfMeshHeight = meshSizeVal.y * 0.5f;

        List<Vector3> verts = new List<Vector3> ();
        List<int> triangles = new List<int> ();

        int faceOffset = 0;     // offset added to face index when drawing triangles
        // Corner order is 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left; the triangle
        // indices below depend on it.
        Vector3[] rectPoints = new Vector3[NUMBER_OF_FACES];
        // top points
        rectPoints [0] = new Vector3 (-halfMeshWidth, halfMeshHeight, 0);
        rectPoints [1] = new Vector3 (halfMeshWidth, halfMeshHeight, 0);
        // bottom points
        rectPoints [2] = new Vector3 (halfMeshWidth, -halfMeshHeight, 0);
        rectPoints [3] = new Vector3 (-halfMeshWidth, -halfMeshHeight, 0);

        float lengthTotal = spline.lengthTotal;
        float distance = 0f;
        int currentPoint;
        for (int i = 0; i < spSegmentCount; i++) {
            // add the section points to verts
            Vector3 point = spline.GetPointAtDistance (distance, out currentPoint);
            verts.Add (point + rectPoints[0]);
            verts.Add (point + rectPoints[1]);
            verts.Add (point + rectPoints[2]);
            verts.Add (point + rectPoints[3]);

            // create triangles
            if (i == 0) {
                // start cap    
                triangles.Add (faceOffset);
                triangles.Add (faceOffset + 1);
                triangles.Add (faceOffset + 3);

                triangles.Add (faceOffset + 1);
                triangles.Add (faceOffset + 2);
                triangles.Add (faceOffset + 3);
            }

            // faceOffset is the first vertex of the current section and faceOffset - 4 the first
            // vertex of the previous one. Each side quad therefore pairs corner k of this section
            // with the same corner of the section before.
            if (i > 0) {
                // top triangles
                triangles.Add (faceOffset);
                triangles.Add (faceOffset + 1);
                triangles.Add (faceOffset - 4);

                triangles.Add (faceOffset + 1);
                triangles.Add (faceOffset - 3);
                triangles.Add (faceOffset - 4);

                // right triangles
                triangles.Add (faceOffset + 1);
                triangles.Add (faceOffset + 2);
                triangles.Add (faceOffset - 3);

                triangles.Add (faceOffset + 2);
                triangles.Add (faceOffset - 2);
                triangles.Add (faceOffset - 3);

                // bottom triangles
                triangles.Add (faceOffset + 2);
                triangles.Add (faceOffset + 3);
                triangles.Add (faceOffset - 2);

                triangles.Add (faceOffset + 3);
                triangles.Add (faceOffset - 1);
                triangles.Add (faceOffset - 2);

                // left triangles
                triangles.Add (faceOffset + 3);
                triangles.Add (faceOffset);
                triangles.Add (faceOffset - 1);

                triangles.Add (faceOffset);
                triangles.Add (faceOffset - 4);
                triangles.Add (faceOffset - 1);
            }

            if (i == spSegmentCount - 1) {
                // end cap
                triangles.Add (faceOffset + 1);
                triangles.Add (faceOffset);
                triangles.Add (faceOffset + 2);

                triangles.Add (faceOffset);
                triangles.Add (faceOffset + 3);
                triangles.Add (faceOffset + 2);
            }

            faceOffset += 4;
            // The step is lengthTotal / (spSegmentCount - 1), so the last section lands at the
            // spline's end: with three sections and length 10, sections sit at 0, 5 and 10.
            distance += lengthTotal / (spSegmentCount - 1);
        }

        // copy to mesh
        Mesh m = new Mesh ();
        Vector3[] verts2 = new Vector3[verts.Count];
        for (int i = 0; i < verts.Count; i ++) {
            verts2 [i] = verts [i];
        }
        m.vertices = verts2;

        int[] triangles2 = new int[triangles.Count];
        for (int i = 0; i < triangles.Count; i ++) {
            triangles2 [i] = triangles [i];
        }
        m.triangles = triangles2;

        // copy a UV layout for every length in spline
        Vector2[] uv = new Vector2[verts.Count];
        // Works on pairs of sections: the first of each pair gets v = 0 and the second v = 1, with
        // corners 0 and 2 at u = 0 and corners 1 and 3 at u = 1. Because uv.Length / 8 rounds
        // down, an odd section count leaves the last four UVs at (0, 0).
        for (int i = 0; i < uv.Length/8; i ++) {
            uv[0+i*8] = new Vector2 (0, 0);
            uv[1+i*8] = new Vector2 (1, 0);
            uv[2+i*8] = new Vector2 (0, 0);
            uv[3+i*8] = new Vector2 (1, 0);
            uv[4+i*8] = new Vector2 (0, 1);
            uv[5+i*8] = new Vector2 (1, 1);
            uv[6+i*8] = new Vector2 (0, 1);
            uv[7+i*8] = new Vector2 (1, 1);
        }
        m.uv = uv;
        m.RecalculateNormals ();
        return m;
    }

    public void OnCollisionEnterWithAvatar (Vector3 contactPoint)
    {
        // As a trigger the collider lets the avatar pass into the rail until OnTriggerExit makes
        // it solid again.
        meshCollider.isTrigger = true;
        disFromContactPoint = GetDistanceFromContactPoint (contactPoint);
    }

    void OnTriggerExit (Collider col)
    {
        meshCollider.isTrigger = false;
    }

    // 获取contact point相对segment开始的距离
    private float GetDistanceFromContactPoint (Vector3 contactPoint)
    {
        if (path != null && path.Length > 1) {
            // Straight-line distance to the contact point from path point 1. That point is placed
            // by adding its local offset to the rail's world position, without rotation.
            float dis = Vector3.Distance (transf.position + path [1], contactPoint);
            return dis;
        }
        return 0.0f;
    }

    public float GetDistanceFromContactPoint ()
    {
        return disFromContactPoint;
    }

    public float GetMeshHeight ()
    {
        return meshSize.y;
    }

    public override void DrawEditorRail (SegmentItemReferenceRail itemReference)
    {
        // Needs at least four path points and a step count of one or more; otherwise nothing is
        // drawn.
        if (itemReference.path == null || itemReference.path.Length < 4 || itemReference.splineStepCount < 1)
            return;
        Vector3[] splinePath = new Vector3[itemReference.path.Length];
        for (int i = 0 ; i < itemReference.path.Length ; i ++){
            splinePath [i] = itemReference.path [i].position;
        }
        transf = transform;
        spline.Update (splinePath);
        Mesh mesh = GetMesh (itemReference.splineStepCount, meshSize);
        // Graphics.DrawMesh submits the mesh for a single frame, so it is rebuilt and submitted on
        // every call and never stored on the filter or collider.
        Graphics.DrawMesh (mesh, transform.position, transform.rotation, railMaterial,0);
    }
}
