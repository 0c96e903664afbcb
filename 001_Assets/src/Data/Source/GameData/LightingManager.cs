using System.Collections.Generic;
using UnityEngine;

// Tints the scene: the world materials (scene colour), the track and wall materials (terrain colour), the skybox
// and the character materials (registered with AddCharacterMaterial). Each colour moves towards its target over
// a given time (weathers, caves, portals, lava glow); enterFlashMode overrides the world and the sky for a moment
// with a gradient (lightning flash). The Default* colours are what TintSceneTowardsDefaultColors goes back to;
// a portal changes them and Reset gives back the ones set in the inspector.
public class LightingManager : MonoBehaviour
{
	private class Tint
	{
		public Color current = Color.white;
		private Color from;
		private Color to;
		private float time;
		private float duration;

		public void Set(Color color)
		{
			current = from = to = color;
			time = duration = 0;
		}

		public void Towards(Color color, float transitionTime)
		{
			if (transitionTime <= 0)
			{
				Set(color);
				return;
			}
			from = current;
			to = color;
			time = 0;
			duration = transitionTime;
		}

		// true while the colour is changing
		public bool Update(float dt)
		{
			if (time >= duration)
				return false;
			time += dt;
			current = Color.Lerp(from, to, Mathf.Clamp01(time / duration));
			return true;
		}
	}

	public Material[] sceneMaterials;
	public Material[] terrainMaterials;
	public Material skyboxMaterial;
	public string tintColorProperty = "_Color";
	public string skyboxTintColorProperty = "_Tint";

	public Color defaultColor = Color.white;
	public Color defaultSkyboxColor = Color.white;
	public Color defaultTerrainColor = Color.white;
	public Color defaultCavesColor = Color.white;
	public Color defaultCavesSkyboxColor = Color.white;

	private static LightingManager instance;

	private List<Material> characterMaterials = new List<Material>();

	private Tint sceneTint = new Tint();
	private Tint skyboxTint = new Tint();
	private Tint terrainTint = new Tint();
	private Tint characterTint = new Tint();

	private Color currentDefaultColor;
	private Color currentDefaultSkyboxColor;
	private Color currentDefaultTerrainColor;

	private Gradient flashGradient;
	private float flashTime;
	private float flashDuration;

	public static LightingManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(LightingManager)) as LightingManager;
				if (instance != null)
					instance.Initialize();
			}
			return instance;
		}
	}

	public Color DefaultColor
	{
		get { return currentDefaultColor; }
		set { currentDefaultColor = value; }
	}

	public Color DefaultSkyboxColor
	{
		get { return currentDefaultSkyboxColor; }
		set { currentDefaultSkyboxColor = value; }
	}

	public Color DefaultTerrainColor
	{
		get { return currentDefaultTerrainColor; }
		set { currentDefaultTerrainColor = value; }
	}

	public Color DefaultCavesColor
	{
		get { return defaultCavesColor; }
	}

	public Color DefaultCavesSkyboxColor
	{
		get { return defaultCavesSkyboxColor; }
	}

	public void Awake()
	{
		if (instance == null || instance == this)
		{
			instance = this;
			Initialize();
		}
		else
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
	}

	public void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	private bool initialized;

	private void Initialize()
	{
		if (initialized)
			return;
		initialized = true;
		Reset();
	}

	// back to the inspector's default colours at once, no flash
	public void Reset()
	{
		currentDefaultColor = defaultColor;
		currentDefaultSkyboxColor = defaultSkyboxColor;
		currentDefaultTerrainColor = defaultTerrainColor;

		sceneTint.Set(currentDefaultColor);
		skyboxTint.Set(currentDefaultSkyboxColor);
		terrainTint.Set(currentDefaultTerrainColor);
		characterTint.Set(currentDefaultColor);

		flashGradient = null;
		flashTime = flashDuration = 0;

		ApplyWorld();
		ApplyCharacters();
	}

	public void AddCharacterMaterial(Material material)
	{
		if (material == null || characterMaterials.Contains(material))
			return;
		characterMaterials.Add(material);
		SetTint(material, tintColorProperty, characterTint.current);
	}

	// scene and characters towards color, the terrain towards terrainColor, the sky towards skyboxColor
	// (a skybox colour with a negative component leaves the sky as it is)
	public void TintSceneTowards(Color color, Color skyboxColor, Color terrainColor, float time)
	{
		TintSceneTowards(color, skyboxColor, terrainColor, time, color);
	}

	public void TintSceneTowards(Color color, Color skyboxColor, Color terrainColor, float time, Color characterColor)
	{
		sceneTint.Towards(color, time);
		terrainTint.Towards(terrainColor, time);
		if (skyboxColor.r >= 0 && skyboxColor.g >= 0 && skyboxColor.b >= 0)
			skyboxTint.Towards(skyboxColor, time);
		characterTint.Towards(characterColor, time);
		ApplyWorld();
		ApplyCharacters();
	}

	public void TintSceneTowardsDefaultColors(float time)
	{
		TintSceneTowards(currentDefaultColor, currentDefaultSkyboxColor, currentDefaultTerrainColor, time);
	}

	public void TintSkyboxTowards(Color skyboxColor, float time)
	{
		skyboxTint.Towards(skyboxColor, time);
		ApplyWorld();
	}

	public void TintCharacter(Color color, float time)
	{
		characterTint.Towards(color, time);
		ApplyCharacters();
	}

	// the world and the sky take the gradient's colours for time seconds, then the tints again
	public void enterFlashMode(Gradient gradient, float time)
	{
		flashGradient = gradient;
		flashDuration = time;
		flashTime = 0;
		ApplyWorld();
	}

	public void Update()
	{
		UpdateTints(Time.deltaTime);
	}

	private void UpdateTints(float dt)
	{
		bool worldChanged = false;
		worldChanged |= sceneTint.Update(dt);
		worldChanged |= skyboxTint.Update(dt);
		worldChanged |= terrainTint.Update(dt);

		if (flashGradient != null)
		{
			flashTime += dt;
			if (flashTime >= flashDuration)
				flashGradient = null;
			worldChanged = true;
		}

		if (worldChanged)
			ApplyWorld();

		if (characterTint.Update(dt))
			ApplyCharacters();
	}

	private void ApplyWorld()
	{
		Color scene = sceneTint.current;
		Color terrain = terrainTint.current;
		Color sky = skyboxTint.current;

		if (flashGradient != null)
		{
			Color flash = flashGradient.Evaluate(flashDuration > 0 ? Mathf.Clamp01(flashTime / flashDuration) : 1);
			scene = terrain = sky = flash;
		}

		for (int i = 0; sceneMaterials != null && i < sceneMaterials.Length; i++)
			SetTint(sceneMaterials[i], tintColorProperty, scene);

		for (int i = 0; terrainMaterials != null && i < terrainMaterials.Length; i++)
			SetTint(terrainMaterials[i], tintColorProperty, terrain);

		SetTint(skyboxMaterial, skyboxTintColorProperty, sky);
	}

	private void ApplyCharacters()
	{
		for (int i = characterMaterials.Count - 1; i >= 0; i--)
		{
			if (characterMaterials[i] == null)
				characterMaterials.RemoveAt(i);
			else
				SetTint(characterMaterials[i], tintColorProperty, characterTint.current);
		}
	}

	private static void SetTint(Material material, string property, Color color)
	{
		if (material != null)
			material.SetColor(property, color);
	}
}
