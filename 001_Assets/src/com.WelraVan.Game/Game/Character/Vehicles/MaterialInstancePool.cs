using System.Collections.Generic;
using UnityEngine;

// One instance of each shared material, for the things that change their material at run time (the snowmobile
// scrolls its tracks texture) without touching the shared asset; every vehicle of a kind uses the same instance,
// so equipping again does not make a new material. The instances go with the scene.
public class MaterialInstancePool : MonoBehaviour
{
	private static MaterialInstancePool instance;

	private Dictionary<Material, Material> instances = new Dictionary<Material, Material>();
	private HashSet<Material> createdInstances = new HashSet<Material>();

	public static MaterialInstancePool Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(MaterialInstancePool)) as MaterialInstancePool;
				if (instance == null)
					instance = new GameObject("MaterialInstancePool").AddComponent<MaterialInstancePool>();
			}
			return instance;
		}
	}

	public void Awake()
	{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Debug.LogError("Two instances of the same singleton '" + this + "'");
	}

	public void OnDestroy()
	{
		foreach (Material material in createdInstances)
		{
			if (material != null)
				Destroy(material);
		}
		instances.Clear();
		createdInstances.Clear();

		if (instance == this)
			instance = null;
	}

	// the pool's instance of material (an instance given back as it is)
	public Material GetMaterialInstance(Material material)
	{
		if (material == null || createdInstances.Contains(material))
			return material;

		Material materialInstance;
		if (!instances.TryGetValue(material, out materialInstance) || materialInstance == null)
		{
			materialInstance = new Material(material);
			materialInstance.name = material.name + " (Instance)";
			instances[material] = materialInstance;
			createdInstances.Add(materialInstance);
		}
		return materialInstance;
	}
}
