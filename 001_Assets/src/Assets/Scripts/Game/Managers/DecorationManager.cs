/*
 * Keeps a pool of inactive decoration instances and places them on track chunks. For each one it
 * picks a surface the chunk offers, pulls a matching decoration from the pool, and sphere-casts
 * from a random spot to find chunk geometry to sit on. Placed decorations go to the chunk and come
 * back through ReturnDecorations. A static singleton is claimed in Awake or found lazily by
 * Instance, and Initialize runs once per lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DecorationManager : MonoBehaviour
{
	public int maxDecorationsPer100Meters = 10;
	/// <summary>
	/// FillPool adds whole rounds of prefabs, so the pool can pass this size: 3 prefabs give 67
	/// rounds, which is 201 instances.
	/// </summary>
	public int poolSize 		 		  = 200;
	public int maxSidewallDistance 		  = 30;
	/// <summary>
	/// Chance, from 0 to 1, that a chunk with a floor gets a track decoration instead of its other
	/// surfaces.
	/// </summary>
	public float probabilityOnTrack 	  = 0.2f;
	public float minScale 				  = 0.5f;
	public float maxScale 				  = 1.0f;
	public float minSidewallDistance 	  = 2f;
	public float minWallVerticalDistance  = 2f;
	public float minCeilWallDistance 	  = 2f;
	public float maxCeilingAngleTolerance = 30f;
	public float maxFloorAngleTolerance	  = 30f;
	public float maxWallAngleTolerance	  = 30f;
	
	public GameObject[] FlatDecorations;
	
	/// <summary>
	/// Free list: holds only decorations not currently placed; placed ones are removed until they
	/// are returned.
	/// </summary>
	private List<Decoration> decorations;
	
	private static DecorationManager instance = null;
	private static bool destroyed = true;
	protected static bool setToNullAfterDestroy = true;
	private static bool initializedAtLeastOnce = false;
	private static bool needInitialization = true;
	
	protected bool Destroyed
	{
		get
		{
			return destroyed;
		}
	}
	
	/// <summary>
	/// Claims the singleton if none is live; a second live instance only logs an error.
	/// </summary>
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

	protected void Destroy()
	{
	}
	
	/// <summary>
	/// Marks the singleton dead and requests initialization, so the next Awake or Instance access
	/// rebuilds the pool.
	/// </summary>
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		if (setToNullAfterDestroy) instance = null;
	}
	
	/// <summary>
	/// Lazily finds a scene instance when none is live and initializes it if pending. The error is
	/// logged only if no instance was ever initialized.
	/// </summary>
	public static DecorationManager Instance
	{
		get
		{
			if (instance == null || destroyed || needInitialization)
			{
				//For the standalone scenes where all singletons are already loaded and exist in the container scene
				if (instance == null || destroyed)
				{
					DecorationManager containerScriptInstance= FindObjectOfType(typeof(DecorationManager)) as DecorationManager;
					if (containerScriptInstance != null)
					{
						instance = containerScriptInstance;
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
				else
				{
					if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton DecorationManager");
				}
			}
			return instance;
		}
	}
	
	public static void Dispose()
	{
		if (instance != null && !destroyed)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}
	
	public static bool IsAvailable()
	{
		return IsInitialized() || FindObjectOfType(typeof(DecorationManager)) != null;
	}
	
	/// <summary>
	/// With decorations off the pool stays empty, so AddDecoration always returns false. Sorting by
	/// name gives the free list a fixed order for index-based random picks.
	/// </summary>
	protected void Initialize()
	{
		if (GameModeManager.AllowAutomaticDecorations() && QualityManager.HasDecorations())
		{
			FillPool(FlatDecorations);
		}
		else
		{
			decorations = new List<Decoration>();
		}
		SortPool();
	}
	
	/// <summary>
	/// A chunk of length 250 at 10 per 100 gives round(2.5 * 10) = 25.
	/// </summary>
	public int GetAmountDecorationsToCreate(DortanorRandom rnd, TrackChunkBehavior chunkBehavior)
	{
		if (!GameModeManager.AllowAutomaticDecorations() || !QualityManager.HasDecorations()) 
		{
			return 0;
		}
		return Mathf.RoundToInt(chunkBehavior.chunk.Length() / 100f * (float)maxDecorationsPer100Meters);
	}
	
	private void FillPool(GameObject[] prefabs)
	{
		decorations = new List<Decoration>(poolSize);
		// Without prefabs the loop below would never advance n.
		if (prefabs.Length == 0) return;
		Transform decoParent = transform;
		int n = 0;
		while (n < poolSize)
		{
			for(int i = 0; i < prefabs.Length; i++)
			{
				Decoration deco = ((GameObject)Instantiate(prefabs[i])).GetComponent<Decoration>();
				deco.go.SetActive(false);
				decorations.Add(deco);
				n++;
			}
		}
	}
	
	/// <summary>
	/// Returns true when a decoration was placed. With target None no decoration qualifies, so it
	/// returns false before any cast; a failed search puts the decoration back in the free list.
	/// </summary>
	public bool AddDecoration(TrackChunkBehavior chunkBehavior, DortanorRandom rnd)
	{
		TrackChunk chunk = chunkBehavior.chunk;
		
		DecorationTarget target = SelectDecorationTarget(rnd, chunk);
		bool found = false;
		Vector3 position = Vector3.zero;
		Vector3 normal = Vector3.zero;
		Decoration decoration = GetRandomDecorationForTarget(rnd, target);
		if (!decoration) return false;
		
		switch(target)
		{
			case DecorationTarget.Track:
				found = GetDecorationPositionOnTrack(rnd, decoration, chunk, out position, out normal);
				break;
			case DecorationTarget.Hill:
				found = GetDecorationPositionOnHill(rnd, decoration, chunk, out position, out normal);
				break;
			case DecorationTarget.Wall:
				found = GetDecorationPositionOnWall(rnd, decoration, chunk, out position, out normal);
				break;
			case DecorationTarget.Ceil:
				found = GetDecorationPositionOnCeil(rnd, decoration, chunk, out position, out normal);
				break;
		}
		if (found)
		{
			decoration.trans.position = position;
			// Points the forward axis along the surface normal, then spins the decoration a random
			// 0 to 360 degrees around that normal.
			decoration.trans.rotation = Quaternion.AngleAxis(rnd.value * 360, normal) * Quaternion.LookRotation(normal);
			decoration.trans.localScale = Vector3.one * rnd.Range(minScale, maxScale);
			decoration.go.SetActive(true);
			
			chunkBehavior.AddDecoration(decoration);
			return true;
		}
		ReturnDecoration(decoration);
		return false;
	}
	
	/// <summary>
	/// Picks a random point along the chunk and a height between 10% and 90% of the waypoint
	/// height, kept minWallVerticalDistance from both ends. For example, height 10 and rnd 0.5 give
	/// 5, within [2, 8]. Decorations wider than 80% of the height are rejected.
	/// </summary>
	private bool GetDecorationPositionOnWall(DortanorRandom rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;
		TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);
		if (decoration.radius * 2f > hitInfo.waypoint.height * 0.8f)
		{
			return false;
		}
		float height = hitInfo.waypoint.height * (0.1f + rnd.value * 0.8f);
		height = Mathf.Clamp(height, minWallVerticalDistance, hitInfo.waypoint.height - minWallVerticalDistance);
		position = hitInfo.waypoint.position + Vector3.up * height;
		RaycastHit hit;
		Vector3 dir;
		// Uses the right wall when it is the only wall or wins a coin flip; otherwise uses the
		// left.
		if (chunk.sidewallMeshGenerator.hasRightWall && (!chunk.sidewallMeshGenerator.hasLeftWall || rnd.value > 0.5f)) dir = +hitInfo.waypoint.tangent;
		else dir = -hitInfo.waypoint.tangent;
		// Casts sideways up to 200; the hit must be chunk geometry facing back toward the cast
		// within maxWallAngleTolerance.
		if (Physics.SphereCast(new Ray(position, dir), decoration.radius, out hit, 200f))
		{
			if (hit.collider.gameObject.layer == LayerConstants.LAYER_CHUNK)
			{
				if (Vector3.Angle(-dir, hit.normal) < maxWallAngleTolerance)
				{
					position = hit.point;
					normal = hit.normal;
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Uses the hill sidewall length capped at maxSidewallDistance, or 0 for other generators,
	/// which rejects any positive radius. The distance out from the track edge lies in 10% to 90%
	/// of that length, kept minSidewallDistance from both ends; length 30 and rnd 0.25 give 9.
	/// </summary>
	private bool GetDecorationPositionOnHill(DortanorRandom rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;
		TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);
		float sidewallLength = 0f;
		if (chunk.sidewallMeshGenerator.type == SidewallMeshGeneratorType.Hill) sidewallLength = ((SidewallMeshGeneratorHill)chunk.sidewallMeshGenerator).sidewallLength;
		if (sidewallLength > maxSidewallDistance) sidewallLength = maxSidewallDistance;
		if (decoration.radius * 2f > sidewallLength * 0.8f) 
		{
			return false;
		}
		float distance = sidewallLength * (0.1f + rnd.value * 0.8f);
		distance = Mathf.Clamp(distance, minSidewallDistance, sidewallLength - minSidewallDistance);
		if (rnd.value > 0.5f) position = hitInfo.waypoint.positionRight + hitInfo.waypoint.tangent * distance;
		else position = hitInfo.waypoint.positionLeft - hitInfo.waypoint.tangent * distance;
		RaycastHit hit;
		// Drops a sphere from 100 above over a 200 range; any chunk-layer hit is accepted, with no
		// slope check.
		if (Physics.SphereCast(new Ray(position + Vector3.up * 100, Vector3.down), decoration.radius, out hit, 200f))
		{
			if (hit.collider.gameObject.layer == LayerConstants.LAYER_CHUNK)
			{
				position = hit.point;
				normal = hit.normal;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Offsets sideways within 80% of the half width: half width 5 and rnd 0.75 give (0.75 - 0.5) *
	/// 2 * 5 * 0.8 = 2. The hit normal must stay within maxFloorAngleTolerance of the chunk normal
	/// there.
	/// </summary>
	private bool GetDecorationPositionOnTrack(DortanorRandom rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;
		TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);
		if (decoration.radius > hitInfo.waypoint.halfWidth * 0.8f)
		{
			return false;
		}
		hitInfo.waypoint.GetTrackPositionAndNormal((rnd.value - 0.5f) * 2f * hitInfo.waypoint.halfWidth * 0.8f, out position, out normal);
		RaycastHit hit;
		if (Physics.SphereCast(new Ray(position + Vector3.up * 100, Vector3.down), decoration.radius, out hit, 200f))
		{
			if (hit.collider.gameObject.layer == LayerConstants.LAYER_CHUNK)
			{
				if (Vector3.Angle(hitInfo.hitNormal, hit.normal) < maxFloorAngleTolerance)
				{
					position = hit.point;
					normal = hit.normal;
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Keeps the sideways offset minCeilWallDistance from each edge, so half width 5 and distance 2
	/// clamp it to [-3, 3]. It then casts upward from 10 above the track point, and the hit must
	/// face roughly downward.
	/// </summary>
	private bool GetDecorationPositionOnCeil(DortanorRandom rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;
		TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);
		if (decoration.radius > hitInfo.waypoint.halfWidth * 0.8f)
		{
			return false;
		}
		float x = (rnd.value - 0.5f) * 2f * hitInfo.waypoint.halfWidth * 0.8f;
		x = Mathf.Clamp(x, -hitInfo.waypoint.halfWidth + minCeilWallDistance, hitInfo.waypoint.halfWidth - minCeilWallDistance);
		hitInfo.waypoint.GetTrackPositionAndNormal(x, out position, out normal);
		RaycastHit hit;
		if (Physics.SphereCast(new Ray(position + Vector3.up * 10, Vector3.up), decoration.radius, out hit, 200f))
		{
			if (hit.collider.gameObject.layer == LayerConstants.LAYER_CHUNK)
			{
				if (Vector3.Angle(-Vector3.up, hit.normal) < maxCeilingAngleTolerance)
				{
					position = hit.point;
					normal = hit.normal;
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Checked in this order: hill chunks, walls with a ceiling, walls alone, then ceiling alone,
	/// and anything else yields None. Track needs a floor and a draw above 1 - probabilityOnTrack,
	/// i.e. above 0.8 at 0.2.
	/// </summary>
	private DecorationTarget SelectDecorationTarget(DortanorRandom rnd, TrackChunk chunk)
	{
		bool hasFloor		= chunk.trackMeshGenerator.hasFloor;
		bool hasCeiling		= chunk.sidewallMeshGenerator.hasCeiling;
		bool hasLeftWall	= chunk.sidewallMeshGenerator.hasLeftWall;
		bool hasRightWall	= chunk.sidewallMeshGenerator.hasRightWall;
		bool hasHill		= chunk.sidewallMeshGenerator.type == SidewallMeshGeneratorType.Hill;
		if (hasHill)
		{
			if (hasFloor && rnd.value > 1f - probabilityOnTrack) return DecorationTarget.Track;
			return DecorationTarget.Hill;
		}
		else if ((hasLeftWall || hasRightWall) && hasCeiling)
		{
			if (hasFloor && rnd.value > 1f - probabilityOnTrack) return DecorationTarget.Track;
			else if (rnd.value > 0.5f) return DecorationTarget.Ceil;
			else return DecorationTarget.Wall;
		}
		else if (hasLeftWall || hasRightWall)
		{
			if (hasFloor && rnd.value > 1f - probabilityOnTrack) return DecorationTarget.Track;
			return DecorationTarget.Wall;
		}
		else if (hasCeiling)
		{
			if (hasFloor && rnd.value > 1f - probabilityOnTrack) return DecorationTarget.Track;
			return DecorationTarget.Ceil;
		}
		else return DecorationTarget.None;
	}
	
	/// <summary>
	/// Tries up to 10 random indices, then removes and returns the first decoration allowed on the
	/// target. Returns null if the pool is empty, none of the picks fit, or the target is None.
	/// </summary>
	private Decoration GetRandomDecorationForTarget(DortanorRandom rnd, DecorationTarget target)
	{
		if (decorations.Count > 0)
		{
			int n = 10;
			while(n-- > 0)
			{
				int i = rnd.Range(0, decorations.Count);
				Decoration decoration = decorations[i];
				if ((target == DecorationTarget.Ceil  && decoration.placeOnCeil) ||
					(target == DecorationTarget.Hill  && decoration.placeOnHill) ||
					(target == DecorationTarget.Track && decoration.placeOnTrack) ||
					(target == DecorationTarget.Wall  && decoration.placeOnWall))
				{
					decorations.RemoveAt(i);
					return decoration;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Hides the decoration and appends it to the free list; one returned while already free would
	/// be listed twice.
	/// </summary>
	private void ReturnDecoration(Decoration decoration)
	{
		decoration.go.SetActive(false);
		decorations.Add(decoration);
	}
	
	public void ReturnDecorations(List<Decoration> decorationsToReturn)
	{
		for(int n = 0; n < decorationsToReturn.Count; n++) ReturnDecoration(decorationsToReturn[n]);
	}
	
	/// <summary>
	/// Re-sorts the free list, since returns append at the end.
	/// </summary>
	public void Reset()
	{
		SortPool();
	}

	private void SortPool()
	{
		decorations.Sort(SortById);
	}
	
	private int SortById(Decoration d1, Decoration d2)
	{
		return string.Compare(d1.name, d2.name);
	}
}
