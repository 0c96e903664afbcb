/*
 * Merges the meshes of all child MeshFilters into a new mesh on this object's own filter, and
 * destroys the child filters and renderers so only the merged mesh draws. It runs in Start, or
 * from the Test1 context menu entry. The children are baked with world matrices. So afterwards the
 * object is moved to the world origin with identity rotation, and the children are put back at
 * their saved world positions.
 */
using UnityEngine;

/// <summary>
/// 用于 在 Editor 模式或 gameStart 前 进行 CombineMeshes
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CombineMeshes : MonoBehaviour {

    public void StartCombineMeshes() {
        //记录 父级的旋转值
        var beforQ = this.transform.rotation;
        this.transform.position = this.transform.TransformPoint(Vector3.zero);

        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();//获取所有包括本身的  MeshFilter数组
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        // Index 0 is taken to be this object's own filter, hence Length - 1 slots.
        // meshRenderers[i] must sit on the same object as filters[i].
        CombineInstance[] combine = new CombineInstance[filters.Length - 1];
        //保存 子级的 localPosition，其中 0 为 父级的，不需要保存
        Vector3[] subPosArr = new Vector3[filters.Length - 1];//记录子级的 position信息          

        for (int i = 1; i < filters.Length; i++) {
            combine[i - 1].mesh = filters[i].sharedMesh;
            combine[i - 1].transform = filters[i].transform.localToWorldMatrix;

            subPosArr[i - 1] = filters[i].transform.position;

            Destroy(filters[i]);//销毁子级的        
            Destroy(meshRenderers[i]);//销毁子级的渲染器
        }

        MeshFilter filterOne = GetComponent<MeshFilter>();
        filterOne.mesh = new Mesh();//得到父物体的网格，赋予新的网格        
        filterOne.mesh.CombineMeshes(combine, true, true);//合并所有子物体上的网格

        //子级回正
        this.transform.position = this.transform.InverseTransformPoint(this.transform.position);
        this.transform.rotation = beforQ * Quaternion.Inverse(this.transform.rotation);

        //位置回置
        for (int i = 1; i < filters.Length; i++) {
            filters[i].transform.position = subPosArr[i - 1];
        }
    }

    private void Start() {
        StartCombineMeshes();
    }

    [ContextMenu("Test1")]
    void Test1() {
        StartCombineMeshes();
        print("__");
    }
}
