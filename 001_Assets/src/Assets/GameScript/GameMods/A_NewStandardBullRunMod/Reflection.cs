/*
 * Draws a mirrored copy of an object's first child mesh below it when the object sits above a
 * water track chunk and the player is within REFLECTION_DRAW_DISTANCE. The placement is worked out
 * again only when the object's position changes. A downward query on the current track path then
 * finds the chunk and its waypoint height, and a reflection matrix and material are prepared.
 * OnRenderObject then submits the mesh with that matrix on each call.
 */
using UnityEngine;

public class Reflection : MonoBehaviour
{
    public const float REFLECTION_DRAW_DISTANCE = 300;

    private MeshRenderer firstMeshRenderer;
    private MeshFilter firstMeshFilter;
    private Material reflectionMaterial;
    private Transform meshRendererTransform;

    private Transform trans;
    /// <summary>
    /// Any position other than this one forces the first OnRenderObject to work out the reflection.
    /// </summary>
    private Vector3 lastPosition = new Vector3(-1, -1, -1);
    private TrackChunk lastChunkBelow = null;
    private bool renderReflection = false;
    private Matrix4x4 reflectionMatrix;

    public void Awake()
    {
        trans = transform;
        firstMeshRenderer = GetComponentInChildren<MeshRenderer>();
        firstMeshFilter = GetComponentInChildren<MeshFilter>();
        if (firstMeshRenderer != null)
            meshRendererTransform = firstMeshRenderer.transform;
    }

    public void OnRenderObject()
    {
        if (trans.position != lastPosition)
            UpdateReflectionInfo();
        if (renderReflection && reflectionMaterial != null && CloseToPlayer())
        {
            Mesh mesh = firstMeshFilter.sharedMesh;
            // The reflection is drawn only for Camera.main.
            Graphics.DrawMesh(mesh, reflectionMatrix, reflectionMaterial, 17, Camera.main);
        }
    }

    private bool CloseToPlayer ()
    {
        PlayerAvatar avatar = CharHelper.GetAvatar();
        // Measures from the position cached at the last recompute, not the current one.
        return avatar && (lastPosition - avatar.transform.position).magnitude < REFLECTION_DRAW_DISTANCE;
    }

    private void UpdateReflectionInfo()
    {
        lastPosition = trans.position;
        TrackChunkHitInfo hitInfo = TrackManager.Instance.CurrentPath.GetChunkBelowInfo(lastPosition, Vector3.down, trans.forward, 0);
        lastChunkBelow = hitInfo.chunk;
        if (lastChunkBelow != null)
        {
            float yToReflect = hitInfo.waypoint.position.y; 
            // The renderer's lowest point (bounds centre minus extents) must be above the waypoint
            // height; a mesh touching or below the water gets no reflection.
            renderReflection = (firstMeshRenderer.bounds.center.y - firstMeshRenderer.bounds.extents.y > yToReflect) 
            && lastChunkBelow.trackMeshGenerator.type == TrackMeshGeneratorType.Water 
            && firstMeshFilter != null && firstMeshRenderer != null;
            if (renderReflection)
            {
                Matrix4x4 localToWorld = meshRendererTransform.localToWorldMatrix; //convert to world space
                
                //translate
                Matrix4x4 translate = Matrix4x4.TRS(new Vector3(0f, (yToReflect - meshRendererTransform.position.y) * 2, 0f), Quaternion.identity, Vector3.one);
            
                //mirror local z
                Matrix4x4 mirrorMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, -1f));
            
                // Read right to left: flip the mesh along its local z, place it with the
                // renderer's world transform, then shift it vertically.
                reflectionMatrix = translate * localToWorld * mirrorMatrix;

                // Fetched once and cached. If the shader has no reflection variant this stays
                // null, nothing is drawn, and the lookup repeats on the next position change.
                if (reflectionMaterial == null)
                    reflectionMaterial = ReflectionMaterialsManager.Instance.GetReflectionMaterial(firstMeshRenderer.sharedMaterial);
            }
        }
        else
        {
            renderReflection = false;
        }
    }
}
