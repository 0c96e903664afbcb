/*
 * Takes the mesh and material from its own components and hides its renderer, leaving drawing to
 * other code, and removes itself from MeshItemPool.self when disabled or destroyed.
 */
using UnityEngine;

/// <summary>
///  对于少量会旋转或者上下移动的模型使用的MeshRender, depthmask shader
/// </summary>
public class MeshItemModel : MonoBehaviour
{
    public Mesh mesh;

    public Material material;

    public string materialName = "";


    private bool isInit = false;

    public void Init()
    {
        // Repeated calls do nothing, so cached values stay from the first call.
        if (isInit)
            return;
        isInit = true;
        mesh = GetComponent<MeshFilter>().sharedMesh;
        MeshRenderer mr = GetComponent<MeshRenderer>();
        material = mr.sharedMaterial;
        materialName = material.name;
        mr.enabled = false;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        if (MeshItemPool.self)
        {
            MeshItemPool.self.RemoveItem(this);
        }

    }

    void OnDestroy()
    {
        if (MeshItemPool.self)
        {
            MeshItemPool.self.RemoveItem(this);
        }
    }

    void Update()
    {
    }
}
