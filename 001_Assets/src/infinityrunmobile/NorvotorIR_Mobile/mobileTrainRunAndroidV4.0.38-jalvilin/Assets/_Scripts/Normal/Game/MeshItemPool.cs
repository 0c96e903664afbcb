/*
 * Groups static track meshes first by track count and then by material name, and gives each group
 * one pooled MeshItem. A track's objects are fed in with AddMeshItem, baked with
 * CombineMeshes(trackCount) and released with Clear(trackCount). Clear returns the items to the
 * pool and drops the track's entry. SetCurrDict and SetCurrItem load the chosen group into
 * currDict and currItem, which the adding loop then uses.
 */
using System.Collections.Generic;
using UnityEngine; 

/// <summary>
/// 轨道上的建筑，obstacle，道具，合并的mesh，用于 DrawCall的优化
/// </summary>
public class MeshItemPool : MonoBehaviour,IDortanorPoolCreat<MeshItem> {
    static public MeshItemPool self;
    /// <summary>
    /// The outer key is the track count as a string; the inner key is the material name.
    /// </summary>
    Dictionary<string, Dictionary<string, MeshItem>> meshData = new Dictionary<string, Dictionary<string, MeshItem>>();
    string currDictName = "";
    string currItemName = "";
    Dictionary<string, MeshItem> currDict;  
    MeshItem currItem;
    DortanorPoolEasy<MeshItem> meshItemPool = new DortanorPoolEasy<MeshItem>();

    private void Awake() {
        self = this;
        meshItemPool.SetPoolCreat(this);
    }

    public void HideItem(MeshItem item) {
        meshItemPool.HideItem(item);
    }

    /// <summary>
    /// 会动的模型 (MeshItemModel) 关闭或销毁时调用. 这个池只合并轨道上静止物体的 mesh (按赛道段和材质),
    /// 会动的模型不并进来, 自己的 MeshRenderer 自己画, 所以池里没有它的东西要释放.
    /// </summary>
    public void RemoveItem(MeshItemModel item) {
    }

    public void Clear(int trackCount) {
        SetCurrDict(trackCount);

        foreach (var item in currDict)
        {
            item.Value.Clear();
        }

        // For an unknown track count, SetCurrDict makes an empty dictionary; nothing is cleared,
        // and the entry is removed again.
        meshData.Remove(trackCount.ToString());
    }

    public void AddMeshItem(BaseItem itemModel) {
        SetCurrDict(itemModel.trackCount);

        var meshItemList = itemModel.meshItemList;
        for (int i = 0; i < meshItemList.Length; i++)
        {
            SetCurrItem(meshItemList[i]);            
            // The renderer's localToWorldMatrix bakes the vertices in world coordinates. Items
            // made by CreatItem start at the world origin.
            currItem.AddMesh(meshItemList[i].mesh, meshItemList[i].meshRenderer.localToWorldMatrix);
        }
    }

    public void CombineMeshes(int trackCount) {
        SetCurrDict(trackCount);

        foreach (var item in currDict)
        {
            item.Value.CombineMeshes();
        }
    }

    void SetCurrDict(int trackCount) {
        string nameStr = trackCount.ToString();
        if (currDictName != nameStr)
        {
            if (!meshData.TryGetValue(nameStr, out currDict))
            {
                currDict = new Dictionary<string, MeshItem>();
                meshData.Add(nameStr, currDict);
            }
        }
    }

    void SetCurrItem(MeshItemVO itemModel) {
        string nameStr = itemModel.materialName;
        if (currItemName != nameStr)
        {
            if (!currDict.TryGetValue(nameStr, out currItem))
            {
                // A new material group takes an item from the pool and sets its materials once.
                // Later meshes with the same material name only add geometry.
                currItem = meshItemPool.ShowItem();
                currItem.AddMaterial(itemModel.materialList);
                currDict.Add(nameStr, currItem);
            }
        }
    }

    public MeshItem CreatItem() {
        var go = new GameObject();
        go.transform.parent = this.transform;
        MeshItem meshItem = go.AddComponent<MeshItem>();
        meshItem.Init();
        return meshItem;
    }
}

[System.Serializable]
public class MeshItemVO {
    public MeshRenderer meshRenderer;
    public Mesh mesh;
    public Material[] materialList;
    public string materialName = "";
}
