/*
 * Gives layer indices, plus bitmasks built from them with 1 << index; for example, LAYER_ROAD_MASK
 * is 2048 | 8192 = 10240, chunk plus platform.
 */
using UnityEngine;

public class LayerConstants
{
	public const int LAYER_DEFAULT 		= 0;
	public const int LAYER_CHUNK 		= 11;
	public const int LAYER_PLAYER 		= 12;
	public const int LAYER_PLATFORM		= 13;
	public const int LAYER_DAMAGE 		= 15;
	public const int LAYER_NPC 			= 16;
	public const int LAYER_REFLECTION	= 17;
	/// <summary>
	/// Same bit as LAYER_DAMAGE.
	/// </summary>
	public const int LAYER_NPC_AI_EXCEPT   	= 1 << 15;
	public const int LAYER_CHUNK_AND_PLATFORM_MASK = (1 << 0) | (1 << 11) | (1 << 13);
	public const int LAYER_ROAD_MASK	   	= (1 << 11) | (1 << 13);
	public const int LAYER_ALL_EXCEPT_CHUNK_AND_PLATFORM_MASK 	= ~LAYER_CHUNK_AND_PLATFORM_MASK;
	public const int LAYER_ALL_EXCEPT_CHUNK_MASK 				= ~(1 << 11);
	public const int LAYER_ALL_EXCEPT_PLAYER					= ~(1 << 12);
}
