using UnityEngine;

#if UNITY_EDITOR

[ExecuteInEditMode]
public class TrackChunkEditorBehavior : MonoBehaviour
{
    MeshBuilder meshBuilder = new MeshBuilder();
    public TrackChunk chunk;
    Mesh editorMesh;
    public void InitFromChunk(TrackChunk chunk)
    {
        transform.position = chunk.position;
        transform.rotation = chunk.rotation;
        Clear();
        this.chunk = chunk;        

        GameObject startGo = new GameObject("Start Position");
        startGo.transform.parent = transform;
        startGo.transform.localPosition = chunk.startPosition.position;
        startGo.transform.localRotation = Quaternion.identity;
        startGo.AddComponent<ArrowEditorBehavior>();

        GameObject wpsGo = new GameObject("Waypoints");
        wpsGo.transform.parent = transform;
        wpsGo.transform.localPosition = Vector3.zero;
        wpsGo.transform.localRotation = Quaternion.identity;
        for (int i = 0; i < chunk.waypoints.Length; i++)
        {
            GameObject go = new GameObject("Waypoint-" + i);
            go.transform.parent = wpsGo.transform;
            go.transform.localPosition = chunk.waypoints[i].position;
            go.transform.localRotation = chunk.waypoints[i].rotation;
            go.AddComponent<ArrowEditorBehavior>();
        }
    }

    public void Clear()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (Application.isPlaying)
                GameObject.Destroy(transform.GetChild(i).gameObject);
            else
                GameObject.DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }

    public void OnDrawGizmos()
    {
        OnDrawGizmosSelected();
    }

    public void OnDrawGizmosSelected()
    {
        if (chunk != null)
        {
            Gizmos.matrix = Matrix4x4.TRS(chunk.position, chunk.rotation, Vector3.one);

            for (int i = 0; i < chunk.interpolatedWaypoints.Length; i++)
            {
                TrackWaypoint wp = chunk.interpolatedWaypoints[i];
                if(i+1 < chunk.interpolatedWaypoints.Length)
                {
                    TrackWaypoint wp2 = chunk.interpolatedWaypoints[i + 1];
                    Gizmos.color = Color.white;
                    Gizmos.DrawLine(wp.positionMiddle, wp2.positionMiddle);
                }

                Gizmos.color = Color.red;
                Gizmos.DrawLine(wp.positionMiddle, wp.positionMiddle + wp.normal * 3);

                Gizmos.color = Color.blue;
                Gizmos.DrawLine(wp.positionLeft, wp.positionSegmentLeft);
                Gizmos.DrawLine(wp.positionSegmentLeft, wp.positionSegmentRight);
                Gizmos.DrawLine(wp.positionSegmentRight, wp.positionRight);
            }
        }
    }

    public void Update()
    {
        if (Application.isPlaying)
            return;
        if (chunk != null)
        {
            if (editorMesh == null)
                editorMesh = new Mesh();
            if (meshBuilder == null)
                meshBuilder = new MeshBuilder();
            DrawTrack(chunk, null, editorMesh, meshBuilder);
        }
    }

    public static void DrawTrack(TrackChunk chunk, TrackChunk lastChunk, Mesh mesh, MeshBuilder meshBuilder)
    {
        if (chunk.trackMeshGenerator == null || chunk.sidewallMeshGenerator == null)
            return;
        if (chunk.waypoints.Length < 2)
            return;

        if (TrackMaterialFactory.Instance == null)
        {
            Debug.LogWarning("Track preview works only in 'InGame' scenes");
            return;
        }

        TrackPoint[] points = TrackPointGeneratorDefault.GeneratePointsDefault(chunk.interpolatedWaypoints);
        TrackMaterial tMat = TrackMaterialFactory.Instance.GetMaterial(chunk.trackInd);

        if (points.Length > 1)
        {
            meshBuilder.ReuseMesh(mesh);
            chunk.trackMeshGenerator.GenerateMesh(meshBuilder, points, tMat, chunk, lastChunk);
            chunk.sidewallMeshGenerator.GenerateMesh(meshBuilder, points, tMat, chunk, lastChunk);
            if (chunk.extraSidewallMeshGenerator != null)
                chunk.extraSidewallMeshGenerator.GenerateMesh(meshBuilder, points, tMat, chunk, lastChunk);
            if (!meshBuilder.IsEmpty())
            {
                mesh = meshBuilder.GetMesh();
                Graphics.DrawMesh(mesh, chunk.position, chunk.rotation, tMat.material, 0);
            }
            else
            {
                meshBuilder.Clear();
            }
        }
    }
}

#endif
