/*
 * Provides an instance method that takes any Unity object and always returns null.
 */
using System;
using UnityEngine;

public class PrefabUtilityEditor
{

    public UnityEngine.Object InstantiatePrefab(UnityEngine.Object obj)
    {
        return null;
    }
}
