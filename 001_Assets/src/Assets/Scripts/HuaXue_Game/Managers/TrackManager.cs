/*
 * Builds and runs one reusable stretch of track. Init places the object at the chunk's pose, lets
 * an optional waypoint modifier adjust the chunk, and turns the interpolated waypoints into track
 * points. Two static mesh builders then receive the track, sidewall and optional extra sidewall
 * geometry, which is attached to the filter, renderer and collider. Items are queued and built one
 * per CreateItemsInQueue call. Clear releases them so the pool can hand this component out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackChunkBehavior : MonoBehaviour {
	/// <summary>
	/// Incremented on every Init, including a pooled reuse, so each use of a chunk gets a fresh
	/// stamp; items carry the stamp so Clear and RemoveItem only release references on items this
	/// use added.
	/// </summary>
	static public int trackCountTotal = 0;
	public int trackCount = 0;
	
	private List<BaseItem> items = new List<BaseItem>();
	private List<GameObject> otherGameObjects = new List<GameObject>();
	
	public TrackChunk chunk;
	
	private TrackPoint[] trackPoints;
	
	private MeshFilter trackMeshFilter;
	private MeshRenderer trackMeshRenderer;
	private Mesh trackMesh;
	private MeshCollider trackMeshCollider;
	private TrackMaterial trackMaterial;
	
	private GameObject extraSidewall;
	private MeshFilter extraSidewallMeshFilter;
	private MeshRenderer extraSidewallMeshRenderer;
	private Mesh extraSidewallMesh;
	
	private bool usingFogShader = false;
	
	/// <summary>
	/// Shared by every chunk; each Init points it at this chunk's mesh through InitTrackComponents
	/// before generating and reads it back with GetMesh in the same call.
	/// </summary>
	static private MeshBuilder meshBuilder = new MeshBuilder();
	static private MeshBuilder extraSidewallMeshBuilder = new MeshBuilder();
	
	private DortanorRandom rndExtraItems = new DortanorRandom();
	
	private TrackChunkItemsQueue itemsCreationQueue = new TrackChunkItemsQueue();
	
	public TrackChunkEditorBehavior chunkEditorBehavior;

	public string debugInfo = "";
	
	/// <summary>
	/// InitTrackComponents must run before any generator so the static builder targets this chunk's
	/// mesh; the waypoint modifier runs before GeneratePoints so any change it makes to the chunk
	/// is seen when points are built.
	/// </summary>
	public void Init (TrackChunk chunk, TrackPointGenerator pointsGenerator, TrackChunk lastChunk, int decorationSeed) {
		
		trackCountTotal++;
		trackCount = trackCountTotal;
		
		this.chunk = chunk;
		rndExtraItems.Init(decorationSeed);
		InitTrackComponents();
		
		transform.position = chunk.position;
		transform.rotation = chunk.rotation;

		if (chunk.waypointModifier != null)
			chunk.waypointModifier.Modify(chunk);
		
		trackPoints = pointsGenerator.GeneratePoints(chunk.interpolatedWaypoints);
		
		trackMaterial = TrackMaterialFactory.Instance.GetMaterial(chunk.trackInd);

		// With fewer than two points no generator runs, and the IsEmpty check below decides
		// whether a mesh or null is assigned.
		if (trackPoints.Length > 1) {
			chunk.trackMeshGenerator.GenerateMesh(meshBuilder, trackPoints, trackMaterial, chunk, lastChunk);
			// Track and sidewall write into the same builder, so they end up in one mesh that the
			// collider also uses.
			chunk.sidewallMeshGenerator.GenerateMesh(meshBuilder, trackPoints, trackMaterial, chunk, lastChunk);
			if (chunk.extraSidewallMeshGenerator != null &&
				chunk.extraSidewallMeshGenerator.type != ExtraSidewallMeshGeneratorType.None) {
				InitExtraSidewallComponents();
				chunk.extraSidewallMeshGenerator.GenerateMesh(extraSidewallMeshBuilder, trackPoints, trackMaterial, chunk, lastChunk);
			}
			else {
				// Hides an extra sidewall left from an earlier use of this pooled chunk; the
				// activeSelf check below then skips assigning it a mesh.
				if (extraSidewall != null) extraSidewall.SetActive(false); 
			}
		}
				
		if (!meshBuilder.IsEmpty()) {
			
			if (trackPoints.Length > 1)
				meshBuilder.SetTrackNormalEndpoints(trackPoints[0].normal,trackPoints[trackPoints.Length-1].normal);
			
			trackMesh = meshBuilder.GetMesh();
			AddMesh(trackMesh, trackMaterial.material);
		}
		else {
			// An empty builder leaves the filter and collider with no mesh while the material is
			// still set.
			AddMesh(null, trackMaterial.material);
		}
		
		
		if (extraSidewall != null && extraSidewall.activeSelf) {
			if (!extraSidewallMeshBuilder.IsEmpty()) {
				extraSidewallMesh = extraSidewallMeshBuilder.GetMesh();
				AddExtraSidewallMesh(extraSidewallMesh, trackMaterial.material);
			}
			else {
				AddExtraSidewallMesh(null, trackMaterial.material);		
			}
		}

		if (QualityManager.HasFog()) SwitchToFogShader();
	}
	
	private void InitTrackComponents () {
		// Components are added only on the first Init; a pooled reuse finds them already present
		// and adds no duplicates.
		if (trackMeshFilter == null) {
			trackMeshFilter = gameObject.AddComponent<MeshFilter>();
			trackMeshRenderer = gameObject.AddComponent<MeshRenderer>();
			trackMeshRenderer.castShadows = false;
			trackMeshCollider = gameObject.AddComponent<MeshCollider>();
		}
		
		// Reuses the Mesh object from the previous use instead of allocating a new one.
		if (trackMesh != null) meshBuilder.ReuseMesh(trackMesh);
		else meshBuilder.CreateNewMesh();
	}
	
	/// <summary>
	/// The extra sidewall is a child at the parent's origin with a filter and renderer but no
	/// collider, so it is drawn but not collided with.
	/// </summary>
	private void InitExtraSidewallComponents() {
		if (extraSidewall == null) {
			extraSidewall = new GameObject("Extra Sidewall");
			extraSidewall.transform.parent = transform;
			extraSidewall.transform.localPosition = Vector3.zero;
			extraSidewall.transform.localRotation = Quaternion.identity;
			extraSidewallMeshFilter = extraSidewall.AddComponent<MeshFilter>();
			extraSidewallMeshRenderer = extraSidewall.AddComponent<MeshRenderer>();
			extraSidewallMeshRenderer.castShadows = false;
		}
		else {
			extraSidewall.SetActive(true);
		}
			
		if (extraSidewallMesh != null) extraSidewallMeshBuilder.ReuseMesh(extraSidewallMesh);
		else extraSidewallMeshBuilder.CreateNewMesh();
	}
	
	private void AddMesh(Mesh mesh, Material material) {
		trackMeshFilter.sharedMesh = mesh;
		trackMeshRenderer.sharedMaterial = material;
		
		// Clearing first makes the collider rebuild even when the same Mesh object, refilled
		// through ReuseMesh, is assigned again.
		trackMeshCollider.sharedMesh = null;
		trackMeshCollider.sharedMesh = mesh;
	}
	
	private void AddExtraSidewallMesh(Mesh mesh, Material material) {
		extraSidewallMeshFilter.sharedMesh = mesh;
		extraSidewallMeshRenderer.sharedMaterial = material;
	}
	
	public void SwitchToFogShader () {
	}
	
	public void SwitchToDefaultShader () {
	}
	
	/// <summary>
	/// Drawn in the chunk's local space: white joins waypoint centres, red shows each waypoint
	/// normal at length 3, blue each waypoint cross-section, and red each generated track point
	/// cross-section.
	/// </summary>
	void OnDrawGizmosSelected () {
		Gizmos.matrix = transform.localToWorldMatrix;
		
		for (int i=0; i<chunk.interpolatedWaypoints.Length; i++) {
			TrackWaypoint wp = chunk.interpolatedWaypoints[i];
			if (i+1 < chunk.interpolatedWaypoints.Length) {
				TrackWaypoint wp2 = chunk.interpolatedWaypoints[i+1];
				
				Gizmos.color = Color.white;
				Gizmos.DrawLine(wp.positionMiddle, wp2.positionMiddle);
			}
			
			Gizmos.color = Color.red;
			Gizmos.DrawLine(wp.positionMiddle, wp.positionMiddle + wp.normal * 3);
			
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(wp.positionLeft, wp.positionSegmentLeft);
			Gizmos.DrawLine(wp.positionSegmentLeft, wp.positionSegmentRight);
			Gizmos.DrawLine(wp.positionSegmentRight, wp.positionRight);
		}
		
		for (int i=0; i<trackPoints.Length; i++) {
			Gizmos.color = Color.red;
			Gizmos.DrawLine(trackPoints[i].left, trackPoints[i].leftSegment);
			Gizmos.DrawLine(trackPoints[i].leftSegment, trackPoints[i].rightSegment);
			Gizmos.DrawLine(trackPoints[i].rightSegment, trackPoints[i].right);
		}
	}
	
	/// <summary>
	/// Only items still stamped with this chunk's trackCount are dereferenced; an item restamped by
	/// another chunk's AddItem is dropped from the list without DecreaseReference.
	/// </summary>
	public void Clear () {
		for (int i=0; i<items.Count; i++) {
			if (items[i].trackCount == trackCount) {
				items[i].DecreaseReference();
			}
		}
		
		items.Clear();
		
		// The Unity null check skips objects already destroyed elsewhere.
		for (int i=0; i<otherGameObjects.Count; i++) if (otherGameObjects[i]) Destroy(otherGameObjects[i]);
		otherGameObjects.Clear();
		
		itemsCreationQueue.Clear();
		
		usingFogShader = false;
	}
	
	public void EnqueueItemCreation (ItemReference itemReference, ItemType itemType) {
		itemsCreationQueue.Add(itemReference, itemType);
	}
	
	/// <summary>
	/// Builds at most one queued item per call and reports whether it did, so a caller can spread
	/// creation over frames by calling until it returns false.
	/// </summary>
	public bool CreateItemsInQueue () {
		if (!itemsCreationQueue.IsEmpty()) {
    	    ItemReference itemReference = itemsCreationQueue.GetNext();
			
			CreateAndAddItem(itemReference);
			return true;
		}
		else {
			return false;
		}
	}
	
	public BaseItem CreateAndAddItem (ItemReference itemReference) {
		// A null result is logged, not added, and still returned.
		BaseItem item = ItemFactory.Instance.CreateItem(itemReference, chunk, this);
		if (item != null) {
			AddItem(item);
		}
		else {
			Debug.LogError(this.name + ", Item Name '" + itemReference.itemId + "' is Null");
		}
		return item;
	}
	
	public void AddItem (BaseItem item) {
		// Stamps the item with this use's trackCount and matches the chunk's shader state.
		item.trackCount = trackCount;
		item.attachedChunk = this;
		if (usingFogShader) item.SwitchToFogShader();
		else item.SwitchToDefaultShader();
		items.Add(item);
	}
	
	public void RemoveItem (BaseItem item) {
		// Dereferences only when the item was in the list and still carries this chunk's stamp, so
		// a second removal does nothing.
		if (items.Remove(item)) {
			if (item.trackCount == trackCount) {
				item.DecreaseReference();
			}
		}
	}

	public void AddDecoration (Decoration decoration) {
	}
	
	public void AddGameObject (GameObject go) {
		go.transform.parent = transform;
		otherGameObjects.Add(go);
	}
	
	public void MeshItemStart () {
		
	}
	
	public void Update () {

        if (QualityManager.HasWeatherParticles())
        {

            if (usingFogShader && WeatherManager.Instance.ActiveWeatherType != WeatherType.Blizzard)
            {
                PlayerAvatar avatar = CharHelper.GetAvatar();

                if (avatar)
                {
                    float distance = chunk.GetLastWaypointDistanceToPosition(avatar.trans.position);
                }
            }
        }
	}
	
	/// <summary>
	/// Searches both built items and the pending queue, so an item counts as present before it is
	/// created.
	/// </summary>
	public bool HasItem (string itemId) {
		for (int i = items.Count - 1; i >= 0; i--)
			if (items[i].itemId == itemId)
				return true;
		
		if (itemsCreationQueue.HasItem(itemId))
			return true;
		
		return false;
	}
	
	public bool HasItemType (ItemType itemType) {
		for (int i = items.Count - 1; i >= 0; i--)
			if (items[i].itemType == itemType)
				return true;
		
		if (itemsCreationQueue.HasItemType(itemType))
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Pending references split into three lists so GetNext can build platforms first, then other
	/// items, then coins.
	/// </summary>
	private class TrackChunkItemsQueue {
		public List<ItemReference> items = new List<ItemReference>();
		public List<ItemReference> coins = new List<ItemReference>();
		public List<ItemReference> platforms = new List<ItemReference>();
		
		public bool IsEmpty () {
			return items.Count == 0 && coins.Count == 0 && platforms.Count == 0;
		}
		
		public ItemReference GetNext () {
			ItemReference itemReference;
			
			// Build platforms first
			if (platforms.Count > 0) {
				// Taking from the end makes removal cheap but reverses order within a category:
				// adding platforms A then B yields B, then A.
				itemReference = platforms[platforms.Count - 1];
				platforms.RemoveAt(platforms.Count - 1);
				return itemReference;
			}
			
			// Build items second
			else if (items.Count > 0) {
				itemReference = items[items.Count - 1];
				items.RemoveAt(items.Count - 1);
				return itemReference;
			}
			
			// Build coins third
			else if (coins.Count > 0) {
				itemReference = coins[coins.Count - 1];
				coins.RemoveAt(coins.Count - 1);
				return itemReference;
			}
			else return null;
		}
		
		public void Add (ItemReference item, ItemType type) {
			switch (type) {
				// Only Coin and Platform get their own lists; every other type goes into items.
				case ItemType.Coin: coins.Add(item); break;
				case ItemType.Platform: platforms.Add(item); break;
				default: items.Add(item); break;
			}
		}
		
		public bool HasItem (string itemId) {
			for (int i = 0; i < platforms.Count; i++) if (platforms[i].itemId == itemId) return true;
			for (int i = 0; i < items.Count; i++) if (items[i].itemId == itemId) return true;
			for (int i = 0; i < coins.Count; i++) if (coins[i].itemId == itemId) return true;
		
			return false;
		}
		
		public bool HasItemType (ItemType itemType) {
			// Platform and Coin are answered by list count; other types share the items list, so
			// each pending id is resolved through ItemFactory.
			if (itemType == ItemType.Platform) return platforms.Count > 0;
			else if (itemType == ItemType.Coin) return coins.Count > 0;
			else {
				for (int i = items.Count - 1; i >= 0; i--)
					if (ItemFactory.Instance.GetItemType(items[i].itemId) == itemType)
						return true;
				return false;
			}
		}
		
		public void Clear () {
			items.Clear();
			coins.Clear();
			platforms.Clear();
		}
	}
}
