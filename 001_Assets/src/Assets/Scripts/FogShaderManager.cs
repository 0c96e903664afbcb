/*
 * Keeps a single scene-wide instance that chooses fog distances from the quality settings, writes
 * them into the fog materials and the camera's per-layer cull distances, and maps each original
 * material to its fog twin and back. Either Awake or the first read of Instance runs Initialize,
 * which fills both dictionaries from the two index-paired arrays and applies the distances. The
 * static flags destroyed, needInitialization and initializedAtLeastOnce are shared by all copies,
 * so a replacement object after OnDestroy initializes again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FogShaderManager : MonoBehaviour {	
	private static FogShaderManager instance;

    public float highQualityFar = 500f;
    public float lowQualityFar = 300f;
    public float highQualityNear = 300f;
    public float lowQualityNear = 100f;
    [HideInInspector]
    public float fogFar = 300f;
    [HideInInspector]
    public float fogNear = 100f;

    /// <summary>
    /// Paired by index with fogMaterialArray, and Initialize walks fogMaterialArray's length, so
    /// this array must be at least as long.
    /// </summary>
    public Material[] originalMaterialArray;
    public Material[] fogMaterialArray;

    private Dictionary<Material, Material> fogMaterialToOriginalMaterial = new Dictionary<Material, Material>();
    private Dictionary<Material, Material> originalMaterialToFogMaterial = new Dictionary<Material, Material>();

    protected bool Destroyed {
		get { return destroyed; }
	}
	
	public void Awake() {	
		if (instance == null || destroyed) {
			instance = this;
			destroyed = false;
		} else if (instance != this) {
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		
		// Because needInitialization is static, Initialize runs once per live instance, whether
		// Awake or the Instance getter reaches it first.
		if ( needInitialization ) {
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}
	
	public void OnDestroy() {
		Destroy();
		destroyed = true;
		// Resetting this lets the next instance found or awakened run Initialize again.
		needInitialization = true;
		
		if (setToNullAfterDestroy) {
			instance = null;
		}
	}
	
	protected static bool setToNullAfterDestroy = true;
	private static bool destroyed = true;
	private static bool initializedAtLeastOnce = false;
	private static bool needInitialization = true;
	
	public static FogShaderManager Instance {
		get {
			// When an instance is live and initialized, the getter skips the scene search and
			// returns at once.
			if (instance == null || destroyed || needInitialization) {
				if (instance == null || destroyed) {
					FogShaderManager typedInstance = FindObjectOfType( typeof(FogShaderManager) ) as FogShaderManager;
					if (typedInstance != null) {
						instance = typedInstance as FogShaderManager;
						destroyed = false;
					}
				}
				
				if (instance != null && !destroyed) {
					if ( needInitialization ) {
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				} else {
					// The error is only logged before any instance has ever initialized; later
					// gaps return null silently.
					if (!initializedAtLeastOnce)
						Debug.LogError("Missing Singleton FogShaderManager");
				}
			}
			return instance;
		}
	}
	
	public static void Dispose() {
		if (instance != null && !destroyed) {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	public static bool IsInitialized() {
		return (instance != null && !destroyed);	
	}
	
	public static bool IsAvailable() {
		return (IsInitialized() || (FindObjectOfType( typeof(FogShaderManager) ) != null));	
	}
	
	protected void Initialize() {
        // Fog enabled or quality STANDARD or higher selects the high distances, for example far
        // 500 and near 300 with the defaults.
        if (QualityManager.HasFog() || QualityManager.IsAtLeastQuality(Quality.STANDARD))
        {
            fogFar = highQualityFar;
            fogNear = highQualityNear;
        }
        else
        {
            fogFar = lowQualityFar;
            fogNear = lowQualityNear;
        }
        for (int i = 0; i < fogMaterialArray.Length; i++)
        {
            // If a material appears twice, the later pair overwrites the earlier mapping.
            fogMaterialToOriginalMaterial[fogMaterialArray[i]] = originalMaterialArray[i];
            originalMaterialToFogMaterial[originalMaterialArray[i]] = fogMaterialArray[i];
        }
        SetFogFar(fogFar, fogNear);
	}
	
	protected void Destroy() {		
	}
	
	public void ResetFogSettings()
	{
		SetFogFar(fogFar, fogNear);
	}

    public void SetFogFar(float far, float near)
    {
        // Without fog, neither the materials nor the cull distances change.
        if (QualityManager.HasFog())
        {
            for (int i = 0; i < fogMaterialArray.Length ; i++)
            {
                fogMaterialArray[i].SetFloat("_FogFar", far);
                fogMaterialArray[i].SetFloat("_FogNear", near);
            }
            // Unity has 32 layers; every layer is culled just beyond the fog far distance, for
            // example 500 becomes 510.
            float[] distances = new float[32];
            for (int i = 0; i < 32; i++) distances[i] = far + 10f;
            // A zero entry makes that layer use the camera's own far clip plane instead.
            distances[LayerMask.NameToLayer("FarClip")] = 0;
            CameraFollowPlayer.Instance.camera.layerCullDistances = distances;
        }
    }

    public Material GetFogMaterial(Material originalMaterial)
    {
        if (originalMaterial == null) return null;
        // At LOW quality the fog version is never handed out, even if one is mapped.
        if (QualityManager.GetQuality() == Quality.LOW) return originalMaterial;
        if (!originalMaterialToFogMaterial.ContainsKey(originalMaterial)) return originalMaterial;
        return originalMaterialToFogMaterial[originalMaterial];
    }

    public Material GetOriginalMaterial(Material fogMaterial)
    {
        if (fogMaterial == null) return null;
        // Materials with no mapping are returned unchanged.
        if (!fogMaterialToOriginalMaterial.ContainsKey(fogMaterial)) return fogMaterial;
        return fogMaterialToOriginalMaterial[fogMaterial];
    }
}
