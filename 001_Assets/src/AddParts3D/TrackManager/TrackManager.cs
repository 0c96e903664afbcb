/*
 * Scene singleton that streams the track around the player. It keeps a list of TrackPath objects
 * whose last entry is the current path: one path normally, two while inside a portal. Reset must
 * create the first path before Update runs. Once the game has started, each Update applies any
 * pending portal or generator-switch requests, trims chunks behind the player, adds chunks ahead,
 * spawns queued items and tints the lighting while in caves. Requests only set flags, so the track
 * changes at a single point in the frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackManager : MonoBehaviour
{
	private const float IN_CAVE_LIGHTING_INTRO_TIME = 1.0f;
	/// <summary>
	/// Cave lighting samples the track from 10 units behind to 50 units ahead of the player.
	/// </summary>
	private const float IN_CAVE_LIGHTING_SAMPLING_DISTANCE_BEFORE = -10;
	private const float IN_CAVE_LIGHTING_SAMPLING_DISTANCE_AFTER = 50;
	private const int IN_CAVE_LIGHTING_SAMPLING_COUNT = 4;
	private const float IN_CAVE_LIGHTING_ITEM_BASE_COLOR = 0.5f;

	#region Singleton

	static TrackManager instance;
	protected static bool setToNullAfterDestroy = true;
	/// <summary>
	/// Starts as true so that the first Awake or Instance access claims the object.
	/// needInitialization makes Initialize run once per lifetime, and OnDestroy re-arms it.
	/// </summary>
	private static bool destroyed = true;
	private static bool initializedAtLeastOnce = false;
	private static bool needInitialization = true;

	protected bool Destroyed { get { return destroyed; } }
	public void Awake() {

		if(instance == null || destroyed) {
			instance = this;
			destroyed = false;
		} else if(instance != this) {
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}

		if(needInitialization) {
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}


	}

	protected void Destroy() {
	}

	public void OnDestroy() {

		Destroy();

		destroyed = true;
		needInitialization = true;

		if(setToNullAfterDestroy) instance = null;
	}

	#endregion

	public static TrackManager Instance {

		get {

			if(instance == null || destroyed || needInitialization) {

				// Lazy lookup so that callers reached before Awake still get an initialized
				// manager.
				if(instance == null || destroyed) {
					TrackManager i = FindObjectOfType(typeof(TrackManager)) as TrackManager;
					if(i != null) {
						instance = i;
						destroyed = false;
					}
				}

				if(instance != null && !destroyed) {
					if(needInitialization) {
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				} else {
					if(!initializedAtLeastOnce)
						Debug.LogError("Missing Singleton TrackManager");
				}
			}

			return instance;
		}
	}

	public static void Dispose() {

		if(instance != null && !destroyed) {
			// Unity runs OnDestroy later, and that sets the static flags.
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	public static bool IsInitialized() {
		return instance != null && !destroyed;
	}

	public static bool IsAvailable() {
		return IsInitialized() || FindObjectOfType(typeof(TrackManager)) != null;
	}

	
	/// <summary>
	/// MinDistanceBehind and MinChunksBehind together decide how much track
	/// RemoveChunksBehindPlayer keeps.
	/// </summary>
	public float MinDistanceBehind = 50f;
	public int MinChunksBehind = 1;
	public int ItemsToCreatePerFrame = 2;
	public int ChunksToCreatePerFrame = 1;
	public float trackDefHalfWidth = 17f;				// position of wall
	public float trackDefHeight = 17f;					// position of wall top
	public Vector2 trackDefLeftSegment = new Vector2(-5, -2);	// [x(horizontal) y(vertical)] for sphere local right-down corner
	public Vector2 trackDefRightSegment = new Vector2(5, -2);	// [x(horizontal) y(vertical)] for sphere local left-down corner


	private float maxVisibleDistance = 100;	// fog value == distance where objects color is = Colors.Lerp(fogColor, objectColor, (fogFarDistance - distance) / (fogFarDistance - fogNearDistance) );==fogColor

	/// <summary>
	/// Index 0 is the main track and index 1 the portal track; InsidePortal is true when a second
	/// path exists.
	/// </summary>
	private List<TrackPath> paths = new List<TrackPath>();
	private bool createIntroductionSegment = false;

	/// <summary>
	/// While true, CreateItemsInQueue lifts the per-frame item cap to 999. Reset, portal entry and
	/// generator switches set it, and the end of each Update clears it.
	/// </summary>
	private bool disableDelayedCreationForOneFrame = true;

	public float MaxVisibileDistance {
		get {
			return maxVisibleDistance;
		}
	}

	// Use this for initialization
	protected void Initialize() {

		if(ItemsToCreatePerFrame < 1)
			ItemsToCreatePerFrame = 1;
		if(ChunksToCreatePerFrame < 1)
			ChunksToCreatePerFrame = 1;

		// Every per-frame method dereferences player, so Initialize must have run first.
		player = CharHelper.GetAvatar();
	}

	/// <summary>
	/// TrackManager reset.
	/// </summary>
	public void Reset() {

		// remove old path (if exist old - must be 1 path remain)
		for(int path = paths.Count - 1; path >= 0; path--) {
			// Iterates backwards so RemoveAt never shifts an unvisited index. Each generator
			// restarts its chunk ids at 0.
			paths[path].RemoveAllChunks();

			paths[path].Generator.Reset(0);
			paths.RemoveAt(path);
		}

		disableDelayedCreationForOneFrame = true;

		// Drops requests made before the reset so they cannot fire on the new track.
		enterPortal = false;
		exitPortal = false;
		switchToOtherTrackGenerator = false;
		switchToOtherTrackGeneratorGenerator = null;

		exitPortalTrackChunk = null;

		// Create inital path(z start new track) & Create Generator
		paths.Add(new TrackPath(GetNextTrackGenerator(), Vector3.zero, Quaternion.identity));

		// The seed is randomized a second time here, after the one in GetNextTrackGenerator.
		paths[0].Generator.RandomizeSeed();
		paths[0].Generator.Init();
	}

	/// <summary>
	/// Setups the player position to lastChunk.
	/// </summary>
	public void SetupPlayerPosition() {
		SetupPlayerPosition(null, Vector3.zero, true);
	}

	public void GetStartPosition(
			TrackChunk chunk,
			out Vector3 position, 
			out Quaternion rotation) {
		// A null chunk means the last alive chunk of the current path.
		if(chunk == null)
			chunk = CurrentPath.GetLastChunkBehavior().chunk;

		position = chunk.TransformLocalPositionToGlobal(chunk.startPosition.position);

		RaycastHit hit;
		// The ray runs from 5 units above to 5 units below the start point against the given layer
		// mask. For a start y of 3 and ground at 2.5, it snaps to 2.5 and the result is 3.5. With
		// no ground in that span, the result stays 1 unit above the start point.
		if(Physics.Raycast(position + Vector3.up * 5f, Vector3.down, out hit, 10f, 10241))
			position = hit.point;
		position = position + Vector3.up * 1f;

		rotation = chunk.CalculateHitInfo(position).waypoint.rotation;
	}

	public void GetStartPosition(
			TrackChunk chunk,
			out TrackChunkHitInfo chunkHitInfo) {
		if(chunk == null)
			chunk = CurrentPath.GetLastChunkBehavior().chunk;

		Vector3 position = chunk.TransformLocalPositionToGlobal(chunk.startPosition.position);

		RaycastHit hit;
		if(Physics.Raycast(position + Vector3.up * 5f, Vector3.down, out hit, 10f, 10241))
			position = hit.point;
		position = position + Vector3.up * 1f;

		// Unlike the overload above, this returns the full hit info, computed at the lifted
		// position.
		chunkHitInfo = chunk.CalculateHitInfo(position);
	}

	/// <summary>
	/// Setups the player position on defined chunk(use last chunk when param chunk == null).
	/// Warning!!! Use this method when stop track movement, because truck and tornado will be reset!!!
	/// </summary>
	public void SetupPlayerPosition(TrackChunk toChunk, Vector3 globalPosition, bool resetCamera) {
		// The avatar is deactivated while it is moved. With no alive chunks it goes to its
		// initSite with the identity rotation.
		player.gameObject.SetActive(false);
		if (CurrentPath.ChunksAliveCount != 0) {
			if(toChunk == null)
				toChunk = CurrentPath.GetLastChunkBehavior().chunk;
			ResetPlayerPositionToChunk(player, toChunk, globalPosition, resetCamera);
		} else {
			player.ResetTruckPosition(player.attributes.initSite, Quaternion.identity);
		}
		player.gameObject.SetActive(true);

		// Builds track ahead of the new position straight away instead of waiting for Update.
		AddChunksAheadPlayer();
	}

	private void ResetPlayerPositionToChunk(Avatar avatar, TrackChunk chunk, Vector3 position, bool resetCamera) {
		// Vector3.zero means that no position was given, so a target exactly at the world origin
		// is replaced by the chunk's start point.
		if(position == Vector3.zero)
			position = chunk.TransformLocalPositionToGlobal(chunk.startPosition.position);

		Quaternion rotation = chunk.CalculateHitInfo(position).waypoint.rotation;
		Vector3 pos = position + new Vector3(0, 1, 0);
		avatar.ResetTruckPosition(pos, rotation);
		if(resetCamera)
			CameraFollowPlayer.Instance.Reset();
	}

	public void Update() {
		if(!GameLogic.Started)
			return;
		// Deferred requests run first, so removal, creation and lighting in the same frame all see
		// the new path. The flag is cleared last, so the frame that applied a request still
		// creates items without the cap.
		if (enterPortal)
			ReallyEnterPortal();
		if (exitPortal)
			ReallyExitPortal();
		if (switchToOtherTrackGenerator)
			ReallySwitchToOtherTrackGenerator();
		RemoveChunksBehindPlayer();
		AddChunksAheadPlayer();
		CreateItemsInQueue();
		UpdateCaveLighting();
		
		disableDelayedCreationForOneFrame = false;
	}

	private void RemoveChunksBehindPlayer() {
		if(player.physics.lastChunkBelowHitInfo.chunk != null) {
			TrackChunkHitInfo info = CurrentPath.GetChunkBehindInfo(
				player.physics.lastChunkBelowHitInfo.chunk,
				player.physics.lastChunkBelowHitInfo.waypoint.trackDistanceAbsolute,
							MinDistanceBehind);
			if(info.chunk != null) {
				// Keeps whichever reaches further back. For example, with the player on chunk 10,
				// MinChunksBehind 1 and chunk 8 lying 50 units back, ids below min(8, 9) = 8 are
				// removed, leaving 8, 9 and 10. Nothing is removed while the player is not over a
				// chunk.
				CurrentPath.RemoveChunksWithIdBelow(Mathf.Min(info.chunk.id, player.physics.lastChunkBelowHitInfo.chunk.id - MinChunksBehind));
			} else {
				CurrentPath.RemoveChunksWithIdBelow(player.physics.lastChunkBelowHitInfo.chunk.id - MinChunksBehind);
			}
		}
	}

	private void AddChunksAheadPlayer() {
		float distance = CurrentPath.GetLastChunkTrackDistanceToPlayer(player);

		// A distance of 0 is treated as no usable measurement, and the path is filled to 3 alive
		// chunks. Otherwise one chunk is added while the last chunk is closer than 316 units. Each
		// call adds at most one chunk.
		if(distance == 0) {
			if(CurrentPath.ChunksAliveCount < 3) {
				CurrentPath.AddChunk();
			}
		} else {
			if(distance < 316f) {
				CurrentPath.AddChunk();
			}
		}
	}

	private void CreateItemsInQueue() {
		int count = ItemsToCreatePerFrame;
		// The cap is also lifted while the player is dead.
		if(disableDelayedCreationForOneFrame || player.avatarStateMachine.GetCurrentState() == ActionCode.Dead)
			count = 999;

		CurrentPath.CreateItemsInQueue(count);
	}

	private PlayerAvatar player;
	private float inCaveLightingTime = 0;

	private void UpdateCaveLighting() {
		if(player.physics.lastChunkBelowHitInfo.chunk != null) {

			TrackChunk chunk = player.physics.lastChunkBelowHitInfo.chunk;
			TrackWaypoint waypoint = player.physics.lastChunkBelowHitInfo.waypoint;

			// Cave lighting applies when the chunk under the player has a cave sidewall or a
			// big-cave extra sidewall.
			if(chunk.sidewallMeshGenerator.type == SidewallMeshGeneratorType.Cave
				|| (chunk.extraSidewallMeshGenerator != null && player.physics.lastChunkBelowHitInfo.chunk.extraSidewallMeshGenerator.type == ExtraSidewallMeshGeneratorType.BigCave)) {

				inCaveLightingTime += Time.deltaTime;

				int r = 0, g = 0, b = 0;

				// The loop is inclusive, so it takes 5 samples, at -10, 5, 20, 35 and 50. Negative
				// distances are looked up behind the player.
				for(int i = 0; i <= IN_CAVE_LIGHTING_SAMPLING_COUNT; i++) {

					float distance = Mathf.Lerp(IN_CAVE_LIGHTING_SAMPLING_DISTANCE_BEFORE, IN_CAVE_LIGHTING_SAMPLING_DISTANCE_AFTER, i / (float) IN_CAVE_LIGHTING_SAMPLING_COUNT);
					TrackChunkHitInfo info;

					if(distance >= 0)
						info = CurrentPath.GetChunkAheadInfo(chunk, waypoint.trackDistanceAbsolute, distance);
					else
						info = CurrentPath.GetChunkBehindInfo(chunk, waypoint.trackDistanceAbsolute, distance);

					// Channels are summed as integers.
					r += info.waypoint.trackColor.r;
					g += info.waypoint.trackColor.g;
					b += info.waypoint.trackColor.b;

					r += info.waypoint.sidewallColor.r;
					g += info.waypoint.sidewallColor.g;
					b += info.waypoint.sidewallColor.b;
				}

				// 5 samples with 2 colours each give 10 values, so this is their integer average.
				// For example, a red sum of 1000 gives 100.
				r /= 10;
				g /= 10;
				b /= 10;

				Color color = new Color32((byte)r, (byte)g, (byte)b, 255);

				// Change tone color to more bright in game scene
				color = new Color(Mathf.Clamp01(IN_CAVE_LIGHTING_ITEM_BASE_COLOR + color.r),
								  Mathf.Clamp01(IN_CAVE_LIGHTING_ITEM_BASE_COLOR + color.g),
								  Mathf.Clamp01(IN_CAVE_LIGHTING_ITEM_BASE_COLOR + color.b));

				// Falls from 1 on entering the cave to a floor of 0.001 after 1 second. For
				// example, 0.25 seconds in gives 0.75.
				float interpolation = Mathf.Clamp(1.0f - inCaveLightingTime, 0.001f, 1.0f);
				LightingManager.Instance.TintSceneTowards(
					color * LightingManager.Instance.DefaultCavesColor, 
					color * LightingManager.Instance.DefaultCavesSkyboxColor, 
					LightingManager.Instance.DefaultTerrainColor, 
					interpolation);

			} else {
				// Resetting the timer makes the default colours get restored only once per exit
				// from a cave.
				if(inCaveLightingTime > 0) {
					inCaveLightingTime = 0;
					LightingManager.Instance.TintSceneTowardsDefaultColors(1);
				}
			}

		} else {
			// Off the track, the timer resets but the colours are left as they are.
			inCaveLightingTime = 0;
		}
	}

	/// <summary>
	/// Change track generator.
	/// </summary>
	/// <returns>The next track generator.</returns>
	public TrackGenerator GetNextTrackGenerator() {

		// Always returns MainTrackGenerator, with a fresh seed.
		MainTrackGenerator.RandomizeSeed();

		return MainTrackGenerator;
	}

	public TrackGenerator MainTrackGenerator;

	private bool enterPortal = false;
	private bool exitPortal = false;
	private bool switchToOtherTrackGenerator = false;
	private TrackGenerator switchToOtherTrackGeneratorGenerator = null;

	public void SwitchToTrackGenerator(TrackGenerator generator) {
		// Only stored until the next started Update. A second call before then overwrites the
		// generator.
		switchToOtherTrackGenerator = true;
		switchToOtherTrackGeneratorGenerator = generator;
	}

	public TrackPath CurrentPath {
		get {
			// Null when no path exists, and most members dereference it without a check.
			if(paths.Count > 0)
				return paths[paths.Count - 1];
			return null;
		}
	}

	public bool EnterPortalCompleted {
		get {
			return !enterPortal;
		}
	}

	public bool ExitPortalCompleted {
		get {
			return !exitPortal;
		}
	}

	public bool InsidePortal {
		get {
			return paths.Count > 1;
		}
	}

	public bool TutorialActive {
		get {
			return false;
		}
	}

	public void EnterPortal() {
		// Only acts from a single path. The flag is consumed in the next Update.
		if(paths.Count == 1) {
			enterPortal = true;
		}
	}

	public void ExitPortal() {
		if(paths.Count == 2) {
			exitPortal = true;
		}
	}

	private void ReallyEnterPortal() {
		enterPortal = false;
		if(paths.Count == 1) {

			// Records the return point for ReallyExitPortal: the nearest exit portal attached to a
			// chunk, or else the chunk under the player and its start position.
			ItemPortalExit exitPortal = FindExitPortal(player.trans.position);
			if(exitPortal != null && exitPortal.attachedChunk != null && exitPortal.attachedChunk.chunk != null) {
				exitPortalTrackChunk = exitPortal.attachedChunk.chunk;
				exitPortalPosition = exitPortal.transform.position;
			} else {
				exitPortalTrackChunk = player.physics.lastChunkBelowHitInfo.chunk;
				exitPortalPosition = exitPortalTrackChunk.TransformLocalPositionToGlobal(exitPortalTrackChunk.startPosition.position);
			}

			NpcManager.Instance.Reset();

			paths[1].Generator.RandomizeSeed();
			paths[1].Generator.Init();
			SetupPlayerPosition();

			disableDelayedCreationForOneFrame = true;
		}
	}

	private ItemPortalExit FindExitPortal(Vector3 fromPosition) {
		// Linear scan for the smallest distance. On a tie the earlier portal is kept, and the
		// result is null when no portal exists.
		ItemPortalExit[] portals = (ItemPortalExit[]) FindObjectsOfType(typeof(ItemPortalExit));
		ItemPortalExit nearest = null;
		for(int i = 0; i < portals.Length; i++)
		if(nearest == null ||
			(nearest.transform.position - fromPosition).magnitude > (portals[i].transform.position - fromPosition).magnitude)
			nearest = portals[i];
		return nearest;
	}

	private TrackChunk exitPortalTrackChunk = null;
	private Vector3 exitPortalPosition = Vector3.zero;

	private void ReallyExitPortal() {
		exitPortal = false;
		if(paths.Count == 2) {
			// Discards the portal path and its chunks, then puts the player back at the recorded
			// point with a camera reset.
			paths[1].RemoveAllChunks();
			paths[1].Generator.Reset(0);
			paths.RemoveAt(1);
			SetupPlayerPosition(exitPortalTrackChunk, exitPortalPosition, true);
			exitPortalTrackChunk = null;
		}
	}

	private void ReallySwitchToOtherTrackGenerator() {
		switchToOtherTrackGenerator = false;

		// Only applies on the main track and when the generator actually changes. The pending
		// generator is cleared either way.
		if(paths.Count == 1 &&
			paths[0].Generator != switchToOtherTrackGeneratorGenerator) {

			TrackPath newPath = new TrackPath(switchToOtherTrackGeneratorGenerator, Vector3.zero, Quaternion.identity);

			// Moves the chunks already built into the new path, so the track under the player
			// survives the switch.
			paths[0].MigrateChunksTo(newPath);
			paths[0].Generator.Reset(0);
			paths[0] = newPath;

			int id = 0;
			// New ids continue from the last migrated chunk. For example, a last id of 12 gives
			// Reset(13); with no chunks the generator starts at 0.
			if(newPath.GetLastChunk() != null)
				id = newPath.GetLastChunk().id + 1;

			switchToOtherTrackGeneratorGenerator.Reset(id);
			switchToOtherTrackGeneratorGenerator.Init();

			disableDelayedCreationForOneFrame = true;
		}
		switchToOtherTrackGeneratorGenerator = null;
	}
	#region For Item Condition Check

	public bool HasItem(string itemId) {
		// Searches every path, the portal path included.
		for(int i = 0; i < paths.Count; i++) {
			if(paths[i].HasItem(itemId))
				return true;
		}
		return false;
	}

	public bool HasItemType(ItemType itemType) {
		for(int i = 0; i < paths.Count; i++) {
			if(paths[i].HasItemType(itemType))
				return true;
		}
		return false;
	}
	#endregion
}
