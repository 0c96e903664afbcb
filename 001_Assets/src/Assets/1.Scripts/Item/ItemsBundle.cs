/*
 * Stores a bundle of item placements and below-floor check points as plain data, and converts them
 * to and from editable child proxy objects in the editor. CreateProxies first folds any existing
 * proxies back into the arrays and deletes them, then spawns one child per stored item and per
 * check point. UpdateAndRemoveProxies makes the reverse trip. Gizmos draw the spawner check sphere
 * and a translucent rectangle for the sidewall distance, whether or not the object is selected.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ItemsBundle : MonoBehaviour
{
    public ItemBundleReferenceData[] items;
    public Vector3[] checkPointsBelowFloor;
    public Vector3 spanwerCheckOffset;
    public float spanwerCheckRadius = 1.0f;
    public float minSidewallDistance = 2.0f;
    /// <summary>
    /// Created lazily by OnDrawGizmosSelected and reused for later draws.
    /// </summary>
    private ItemsBundleEditor gameEditor;

    #region Editor Code
    void OnDrawGizmos()
    {
        OnDrawGizmosSelected();//为了编辑不选中
    }
    public bool HasProxies()
    {
        // Counts only active children, since GetComponentsInChildren is called without including
        // inactive ones.
        return (GetComponentsInChildren<ItemBundleReference>().Length > 0 || GetComponentsInChildren<ItemBundleCheckPointBelowFloor>().Length > 0);
    }
    public void CreateProxies()
    {
        // Existing proxies are saved into the arrays and destroyed first, so the rebuild below
        // does not duplicate them.
        if (GetComponentsInChildren<ItemBundleReference>().Length > 0)
            UpdateItemBundleReferences(true);
        if (GetComponentsInChildren<ItemBundleCheckPointBelowFloor>().Length > 0)
            UpdateCheckPointsBelowFloor(true);
        foreach (var itemReference in items)
            AddItemReferenceProxy(itemReference);
        foreach (var position in checkPointsBelowFloor)

            AddPointBelowFloorProxy(position);
    }
    /// <summary>
    /// 把ItemsBundle里配置的信息变成ItemBundleReference用于进一步编辑
    /// </summary>
    /// <param name="itemReference"></param>
    public void AddItemReferenceProxy(ItemBundleReferenceData itemReference)
    {
        // Copies the stored local pose and flags onto a new child; UpdateItem is called only after
        // itemId is set.
        GameObject go = new GameObject();
        go.transform.parent = transform;
        go.transform.localPosition = itemReference.position;
        go.transform.localScale = itemReference.scale;
        go.transform.localRotation = itemReference.rotation;
        ItemBundleReference itemBundleReference = go.AddComponent<ItemBundleReference>();
        itemBundleReference.itemId = itemReference.itemId;
        itemBundleReference.snapToFloor = itemReference.snapToFloor;
        itemBundleReference.optional = itemReference.optional;
        itemBundleReference.UpdateItem();
    }
    public void AddPointBelowFloorProxy(Vector3 position)
    {
        GameObject go = new GameObject();
        go.name = "PointBelowFloor";
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = position;
        go.AddComponent<ItemBundleCheckPointBelowFloor>();
    }
    public void UpdateAndRemoveProxies()
    {
        UpdateItemBundleReferences(true);
        UpdateCheckPointsBelowFloor(true);
    }
    public void OnDrawGizmosSelected()//这只是个特效
    {
        // A radius of 0 or less hides the sphere.
        if (spanwerCheckRadius>0)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireSphere(transform.position + spanwerCheckOffset, spanwerCheckRadius);
        }
        // With minSidewallDistance 2 the rectangle spans x from -2 to 2 and z from -2 to 2 around
        // the object; it uses world axes, so it ignores the object's rotation.
        Vector3[] vertices = new Vector3[4];
        vertices[0] = transform.position - Vector3.right * minSidewallDistance - Vector3.forward * 2;
        vertices[1] = transform.position + Vector3.right * minSidewallDistance - Vector3.forward * 2;
        vertices[2] = transform.position + Vector3.right * minSidewallDistance + Vector3.forward * 2;
        vertices[3] = transform.position - Vector3.right * minSidewallDistance + Vector3.forward * 2;
        if (gameEditor == null)
        {
            gameEditor = new ItemsBundleEditor();
        }

        gameEditor.DrawSolidRectangleWithOutline(vertices, new Color(1, 1, 1, 0.2f), new Color(0, 0, 0, 1));
    }
    private void UpdateItemBundleReferences(bool removeAfter)
    {
        ItemBundleReference[] itemBundleReferences = GetComponentsInChildren<ItemBundleReference>();
        // The array is rebuilt from scratch, so calling this with no proxy children leaves items
        // empty.
        items = new ItemBundleReferenceData[itemBundleReferences.Length];
        for (int i = 0; i < itemBundleReferences.Length; i++)
        {
            items[i] = new ItemBundleReferenceData();
            items[i].itemId = itemBundleReferences[i].itemId;
            items[i].optional = itemBundleReferences[i].optional;
            items[i].snapToFloor = itemBundleReferences[i].snapToFloor;
            // Only local transform values are read, so a proxy nested under another child stores a
            // pose relative to that child.
            items[i].position = itemBundleReferences[i].transform.localPosition;
            items[i].rotation = itemBundleReferences[i].transform.localRotation;
            items[i].scale = itemBundleReferences[i].transform.localScale;
        }
        if (removeAfter)
        {
            // DestroyImmediate removes the proxies at once and also works outside play mode.
            foreach (var itemBundleReference in itemBundleReferences)
                DestroyImmediate(itemBundleReference.gameObject);
        }
    }
    private void UpdateCheckPointsBelowFloor(bool removeAfter)
    {
        ItemBundleCheckPointBelowFloor[] checkPointBelowFloor = GetComponentsInChildren<ItemBundleCheckPointBelowFloor>();
        checkPointsBelowFloor = new Vector3[checkPointBelowFloor.Length];
        for (int i = 0; i < checkPointBelowFloor.Length; i++)
        {
            // Each check point keeps only its local position; the proxy's rotation and scale are
            // dropped.
            checkPointsBelowFloor[i] = checkPointBelowFloor[i].transform.localPosition;
        }
        if (removeAfter)
        {
            foreach (var itemBundleReference in checkPointBelowFloor)
                DestroyImmediate(itemBundleReference.gameObject);
        }
    }
    #endregion
}
