/*
 * Switches a listed set of materials to the shader that matches the current quality when the scene
 * starts, and puts the low-quality shader back when the component is destroyed. Start calls
 * LoadSelectedQualityShaders, which may first switch the follow camera to forward rendering and
 * then walks parameters. OnDestroy reaches ResetMaterialShaders through Destroy. The singleton
 * members use the same static-flag scheme as the other managers: Instance finds and initializes
 * the component on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SurfaceLightingManager : MonoBehaviour
{
	[Serializable]
	public class ShaderReplacement
	{
		public Material material;

		public Shader highShader;

		public Shader standardShader;

		public Shader lowShader;

		public Texture brdfTexture;

		public Vector2 bumpScale;
	}

	private static SurfaceLightingManager instance;

	protected static bool setToNullAfterDestroy = true;

	private static bool destroyed = true;

	private static bool initializedAtLeastOnce = false;

	private static bool needInitialization = true;

	public List<ShaderReplacement> parameters;

	protected bool Destroyed
	{
		get
		{
			return destroyed;
		}
	}

	public void Awake()
	{
		if (instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if (instance != this)
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		if (needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}

	protected void Initialize()
	{
	}

	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		if (setToNullAfterDestroy)
		{
			instance = null;
		}
	}

	public static SurfaceLightingManager Instance
	{
		get
		{
			if (instance == null || destroyed || needInitialization)
			{
				if (instance == null || destroyed)
				{
					SurfaceLightingManager surfaceLightingManager = UnityEngine.Object.FindObjectOfType(typeof(SurfaceLightingManager)) as SurfaceLightingManager;
					if (surfaceLightingManager != null)
					{
						instance = surfaceLightingManager;
						destroyed = false;
					}
				}
				if (instance != null && !destroyed)
				{
					if (needInitialization)
					{
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				}
				else if (!initializedAtLeastOnce)
				{
					Debug.LogError("Missing Singleton SurfaceLightingManager");
				}
			}
			return instance;
		}
	}

	public static void Dispose()
	{
		if (instance != null && !destroyed)
		{
			UnityEngine.Object.Destroy(instance.gameObject);
			instance = null;
		}
	}

	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}

	public static bool IsAvailable()
	{
		return IsInitialized() || UnityEngine.Object.FindObjectOfType(typeof(SurfaceLightingManager)) != null;
	}

	public void Start()
	{
		LoadSelectedQualityShaders();
	}

	public void LoadSelectedQualityShaders()
	{
		// Forward rendering is forced only when high-quality shading is on and a follow camera
		// exists. Otherwise the camera keeps its current path.
		if (QualityManager.HasHighQualityShading() && CameraFollowPlayer.IsAvailable())
		{
			CameraFollowPlayer.Instance.camera.renderingPath = RenderingPath.Forward;
		}
		SwitchMaterialShaders();
	}

	protected void SwitchMaterialShaders()
	{
		// STANDARD selects standardShader. LOW and every other quality value get lowShader, so
		// highShader is never picked here.
		Quality quality = QualityManager.GetQuality();
		for (int i = 0; i < parameters.Count; i++)
		{
			ShaderReplacement shaderReplacement = parameters[i];
			switch (quality)
			{
			case Quality.STANDARD:
				shaderReplacement.material.shader = shaderReplacement.standardShader;
				break;
			case Quality.LOW:
				shaderReplacement.material.shader = shaderReplacement.lowShader;
				break;
			default:
				shaderReplacement.material.shader = shaderReplacement.lowShader;
				break;
			}
			// These writes follow the shader swap, so HasProperty tests the newly assigned shader.
			// The BRDF texture is set only when that shader declares it.
			shaderReplacement.material.SetFloat("_TexContribution", 0f);
			if (shaderReplacement.material.HasProperty("_BRDFTex"))
			{
				shaderReplacement.material.SetTexture("_BRDFTex", shaderReplacement.brdfTexture);
			}
		}
	}

	protected void ResetMaterialShaders()
	{
		for (int i = 0; i < parameters.Count; i++)
		{
			ShaderReplacement shaderReplacement = parameters[i];
			// A null lowShader leaves the current shader in place, but the texture contribution is
			// still set to zero.
			if (shaderReplacement.lowShader != null)
			{
				shaderReplacement.material.shader = shaderReplacement.lowShader;
			}
			shaderReplacement.material.SetFloat("_TexContribution", 0f);
		}
	}

	protected void Destroy()
	{
		ResetMaterialShaders();
	}
}
