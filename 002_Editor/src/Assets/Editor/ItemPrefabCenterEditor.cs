/*
 * Returns the class's private static GameObject field, which stays null unless assigned within
 * this class.
 */
using UnityEngine;

public class ItemPrefabCenterEditor
{
    static GameObject obj;

    public static GameObject GetItemCenter()
    {
        return obj;
    }
}
