/*
 * Maps each material to a copy whose shader is swapped through the parallel arrays originalShaders
 * and reflectionShaders, which share an index, and caches one copy per source material. It acts as
 * a scene singleton: the first instance to wake registers itself, and the Instance getter searches
 * the scene when none is registered. Destroying any instance clears the reference.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ReflectionMaterialsManager : MonoBehaviour
{
    private static ReflectionMaterialsManager instance;
    public Shader[] originalShaders;
    public Shader[] reflectionShaders;
    private Dictionary<Material, Material> reflectionMaterials = new Dictionary<Material, Material>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            Initialize();
        }
    }

    private void Initialize()
    {
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static ReflectionMaterialsManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType(typeof(ReflectionMaterialsManager)) as ReflectionMaterialsManager;
                instance.Initialize();
            }
            return instance;
        }
    }

    public Material GetReflectionMaterial (Material material)
    {
        Material refMaterial;
        if (reflectionMaterials.TryGetValue (material, out refMaterial))
            return refMaterial;
        else {
            // Materials whose shader is not listed return null and are not cached, so each call
            // for them searches the array again.
            int index = Array.IndexOf (originalShaders, material.shader);
            if (index >= 0) 
            {
                refMaterial = new Material(material);
                refMaterial.shader = reflectionShaders[index];
                reflectionMaterials[material] = refMaterial;
                return refMaterial;
            }
        }
        return null;
    }
}
