// Stand-in for NGUI's helper functions (the NGUI package is not to be had here): adding a copy of a prefab under
// a parent.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent, at the parent's origin, unrotated, unscaled, on its layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
