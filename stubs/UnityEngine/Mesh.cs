// Stand-in for UnityEngine.Mesh, MeshFilter, MeshRenderer and CombineInstance (the Unity engine is not to be had
// here): a mesh keeps its vertex data and triangles and works out its bounds, normals and combinations for real;
// nothing is drawn. The stand-in keeps one sub-mesh per mesh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector3[] m_normals = new Vector3[0];
        Vector2[] m_uv = new Vector2[0];
        Color32[] m_colors32 = new Color32[0];
        int[] m_triangles = new int[0];

        public Mesh() { name = ""; }

        /// <summary>The box around the vertices, as RecalculateBounds (or setting triangles) last found it.</summary>
        public Bounds bounds { get; set; }

        public int vertexCount { get { return m_vertices.Length; } }

        /// <summary>A copy of the vertices (set copies too, as in Unity).</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_normals.Clone(); }
            set { m_normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_uv.Clone(); }
            set { m_uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Color32[] colors32
        {
            get { return (Color32[])m_colors32.Clone(); }
            set { m_colors32 = value == null ? new Color32[0] : (Color32[])value.Clone(); }
        }

        /// <summary>Three vertex indexes a triangle; setting them works out the bounds again, as Unity does.</summary>
        public int[] triangles
        {
            get { return (int[])m_triangles.Clone(); }
            set
            {
                int[] t = value == null ? new int[0] : (int[])value.Clone();
                foreach (int i in t)
                    if (i < 0 || i >= m_vertices.Length)
                        throw new ArgumentException("Mesh.triangles: an index (" + i + ") is out of the vertices' bounds (" + m_vertices.Length + ")");
                m_triangles = t;
                RecalculateBounds();
            }
        }

        /// <summary>Empties the mesh of vertices, their data and triangles.</summary>
        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_normals = new Vector3[0];
            m_uv = new Vector2[0];
            m_colors32 = new Color32[0];
            m_triangles = new int[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 min = m_vertices[0], max = m_vertices[0];
            foreach (Vector3 v in m_vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        /// <summary>Each vertex's normal: the sum of its triangles' area-weighted normals, normalized.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < m_triangles.Length; i += 3)
            {
                int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
                Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_normals = n;
        }

        /// <summary>
        /// Makes this mesh the meshes given, one after another, each through its matrix (when useMatrices). The
        /// stand-in keeps one sub-mesh, so the triangles always end up in one list.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            List<Vector3> vertices = new List<Vector3>(), normals = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<Color32> colors = new List<Color32>();
            List<int> triangles = new List<int>();
            bool anyNormals = false, anyUv = false, anyColors = false;
            foreach (CombineInstance ci in combine)
                if (ci.mesh != null)
                {
                    anyNormals |= ci.mesh.m_normals.Length > 0;
                    anyUv |= ci.mesh.m_uv.Length > 0;
                    anyColors |= ci.mesh.m_colors32.Length > 0;
                }
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int offset = vertices.Count;
                for (int i = 0; i < m.m_vertices.Length; i++)
                {
                    Vector3 v = m.m_vertices[i];
                    vertices.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                    if (anyNormals)
                    {
                        Vector3 n = i < m.m_normals.Length ? m.m_normals[i] : Vector3.zero;
                        normals.Add(useMatrices ? ci.transform.MultiplyVector(n).normalized : n);
                    }
                    if (anyUv) uv.Add(i < m.m_uv.Length ? m.m_uv[i] : Vector2.zero);
                    if (anyColors) colors.Add(i < m.m_colors32.Length ? m.m_colors32[i] : new Color32(255, 255, 255, 255));
                }
                foreach (int t in m.m_triangles) triangles.Add(t + offset);
            }
            m_vertices = vertices.ToArray();
            m_normals = normals.ToArray();
            m_uv = uv.ToArray();
            m_colors32 = colors.ToArray();
            m_triangles = triangles.ToArray();
            RecalculateBounds();
        }
    }

    /// <summary>A mesh and where it goes, for Mesh.CombineMeshes.</summary>
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    /// <summary>Holds the object's mesh.</summary>
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        [NonSerialized] Mesh ownMesh;

        /// <summary>The object's own mesh: the first read makes this object a copy of the shared one, as Unity does.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh();
                else if (sharedMesh != ownMesh)
                {
                    Mesh copy = new Mesh { name = sharedMesh.name + " Instance" };
                    copy.CombineMeshes(new[] { new CombineInstance { mesh = sharedMesh } }, true, false);
                    copy.bounds = sharedMesh.bounds;
                    sharedMesh = copy;
                }
                ownMesh = sharedMesh;
                return sharedMesh;
            }
            set { sharedMesh = ownMesh = value; }
        }
    }

    /// <summary>Draws the MeshFilter's mesh (nothing is drawn here): a Renderer whose bounds are the mesh's, in the world.</summary>
    public class MeshRenderer : Renderer
    {
        internal override Bounds WorldBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter == null || filter.sharedMesh == null) return base.WorldBounds();
            return Bounds.Around(transform, filter.sharedMesh.bounds.center, filter.sharedMesh.bounds.size);
        }
    }
}
