/*
 * Serializable per-track texture settings: the material, its texture size, and the texture regions
 * and repeat lengths used for floor, wall, cave, water and hill geometry. It is loaded from a
 * TrackRoad prefab and cached by TrackMaterialFactory, and it has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class TrackMaterial {

	public const float TEXTURE_SIZE = 1024f;

	public const float UV_MAX = 1.0f;
	public const float UV_MIN = 0.0f;

	[HideInInspector]
	public int trackInd;
	//material
	public Material material;
	public float TextureWidth = 512f;
	public float TextureHight = 512f;

	// Floor Texture
	public float FloorFromX = 0f;
	public float FloorToX = 1f;
	/// <summary>
	/// The Y range defaults from 1 down to 0, the reverse of the X range.
	/// </summary>
	public float FloorFromY = 1f;
	public float FloorToY = 0f;
	public float FloorStep = 1f;

	// Wall Texture
	public Rect WallTextureRect = new Rect(0, 257, 254, 256);
	public float WallTextureLen = 128f;
	public float WallTextureMinHeight = 200f;
	
	// Cave Texture
	public Rect CaveTextureRect = new Rect(0, 160, 512, 64);
	public float CaveTextureLen = 32f;

	// Water Texture
	public float WaterTextureLen = 64f;
	public float WaterTextureWidth = 64f;
	public Vector2 WaterSpeed = new Vector2(0.1f, 0.05f);

	// Hill Texture
	public float HillFromX = 0f;
	public float HillToX = 1f;
	public float HillFromY = 1f;
	public float HillToY = 0f;
	public float HillStep = 1f;
	public Rect BigCaveTextureRect = new Rect(0, 160, 512, 64);
	public float BigCaveTextureLen = 32f;
	public float BigCaveTextureWall = 0.25f;
}
