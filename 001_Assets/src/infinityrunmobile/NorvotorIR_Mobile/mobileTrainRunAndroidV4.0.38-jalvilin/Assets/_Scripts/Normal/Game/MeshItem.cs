/*
 * Holds one pooled merged mesh. AddMesh queues meshes with their matrices. CombineMeshes bakes the
 * queue into the mesh and shows the renderer. Clear empties the mesh, hides it and returns the
 * item to MeshItemPool. Init must run first, since it creates the mesh and caches the components.
 */
using System.Collections.Generic;
using UnityEngine; 

/// <summary>
/// 轨道上，合并的 mesh
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshItem : MonoBehaviour {
    private MeshFilter meshFilter;
    private Mesh mesh;
    private MeshRenderer render;
    private List<CombineInstance> meshList = new List<CombineInstance>();
    /// <summary>
    /// Counts Init calls across all instances, which gives the mesh names MeshItem_1, MeshItem_2
    /// and so on.
    /// </summary>
    private static int count = 0;

    public void Init() {        
        count++;
        meshFilter = GetComponent<MeshFilter>();
        render = GetComponent<MeshRenderer>();

        mesh = new Mesh();
        mesh.name = "MeshItem_" + count;
        meshFilter.mesh = mesh;
    }

    public void Clear() {
        mesh.Clear();             
        render.enabled = false;
        MeshItemPool.self.HideItem(this);
    }

    public void AddMesh(Mesh itemMesh, Matrix4x4 mat44) {
        CombineInstance thisCombine = new CombineInstance();
        thisCombine.mesh = itemMesh;
        thisCombine.transform = mat44;
        meshList.Add(thisCombine);
    }

    public void AddMaterial(Material[] itemMaterialList) {
        render.sharedMaterials = itemMaterialList;
    }

    public void CombineMeshes() {        
        mesh.CombineMeshes(meshList.ToArray());        
        meshList.Clear();
        render.enabled = true;
    }

}
