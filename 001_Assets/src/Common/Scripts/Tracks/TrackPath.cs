/*
 * Keeps the ordered list of live track chunks for one path and answers spatial and along-track
 * queries against it. The generator supplies new chunks, which are appended newest-last. Removed
 * chunks go back to TrackChunkBehaviorPool. A parallel list records each added chunk's length for
 * cumulative distance lookups. The ahead, behind and remaining-distance walks step through list
 * indices, so they rely on chunksAlive staying in track order. CheckTrackCollisionAvatar chains
 * the below-queries, the wall and ceiling clamps and a platform raycast into one correction of an
 * avatar's position and rotation.
 */
using System;
using System.Collections.Generic;
using Dortanor;
using UnityEngine;

public class TrackPath
{
  /// <summary>
  /// Largest angle in degrees between world up and a platform normal for which the final snap in
  /// CheckTrackCollisionAvatar still treats the surface as floor.
  /// </summary>
  private const float                      MAX_SNAP_ANGLE              = 45f;
  /// <summary>
  /// Gap left above a walkable platform when snapping: a hitDistance of -0.5 moves the avatar 0.5 +
  /// 0.075 = 0.575 along the normal, leaving it 0.075 beyond the radius.
  /// </summary>
  private const float                      PLATFORM_SNAP_MIN_DISTANCE  = .075f;
  public const  float                      MAX_FLOOR_ANGLE             = 75f;
  private TrackGenerator                   generator;
  private List<TrackChunkBehavior>         chunksAlive                 = new List<TrackChunkBehavior>();
  /// <summary>
  /// Length of every chunk added since the last full clear, in add order. Removing single chunks
  /// does not shrink it, so its indices count added chunks rather than slots in chunksAlive.
  /// </summary>
  private List<float>                      createdSegmentsLength       = new List<float>(100);
  private Vector3                          defaultPosition;
  private Quaternion                       defaultRotation;

  public int ChunksAliveCount { get { return chunksAlive.Count; } }
  public TrackGenerator Generator { get { return generator; } }

  public TrackPath(TrackGenerator generator, Vector3 defaultPosition, Quaternion defaultRotation)
  {
    this.generator        = generator;
    this.defaultPosition  = defaultPosition;
    this.defaultRotation  = defaultRotation;
  }

  /// <summary>
  /// On an empty path the generator receives null as the previous chunk.
  /// </summary>
  public void AddChunk()
  {
    TrackChunkBehavior newChunk = generator.GetNextChunk(GetLastChunk(), defaultPosition, defaultRotation);
    AddChunk(newChunk);
  }

  /// <summary>
  /// A null chunk is ignored; otherwise the length is recorded and the chunk is listed before the
  /// generator places its items.
  /// </summary>
  private void AddChunk(TrackChunkBehavior newChunk)
  {
    if (newChunk != null)
    {
      createdSegmentsLength.Add(newChunk.chunk.Length());
      chunksAlive.Add(newChunk);
      generator.AddItemsChunk(newChunk);
    }
  }

  /// <summary>
  /// Removing from the tail returns each behaviour to the pool without shifting the rest of the
  /// list.
  /// </summary>
  public void RemoveAllChunks()
  {
    createdSegmentsLength.Clear();

    while (chunksAlive.Count > 0)
      RemoveChunkBehavior(chunksAlive[chunksAlive.Count - 1]);
  }

  /// <summary>
  /// Sums the recorded lengths before index id, then adds the given fraction of chunk id. Lengths
  /// 10, 20, 30 with id 2 and 0.5 give 10 + 20 + 15 = 45. An id past the record returns -1.
  /// </summary>
  public float GetTrackDistanceUpToChunk(int id, float distanceNormalized)
  {
    if (id >= createdSegmentsLength.Count) return -1;

    float val = 0;
    for (int i = 0; i < id; i++)
      val += createdSegmentsLength[i];

    val += createdSegmentsLength[id] * distanceNormalized;

    return val;
  }
    
  public TrackChunkBehavior GetChunkBehavior(TrackChunk chunk)
  {
    for (int i = chunksAlive.Count - 1; i >= 0; i--)
      if (chunksAlive[i].chunk == chunk) return chunksAlive[i];
        
    return null;
  }

  public TrackChunkBehavior GetChunkBehavior(int id)
  {
    for (int i = 0; i < chunksAlive.Count; i++)
      if (chunksAlive[i].chunk.id == id) return chunksAlive[i];

    return null;
  }

  public bool IsChunkAlive(TrackChunk chunk)
  {
    return GetChunkIndex(chunk) >= 0;
  }
    
  /// <summary>
  /// Returns -1 when the chunk is not live; callers that add 1 to the result then start from the
  /// first chunk.
  /// </summary>
  public int GetChunkIndex(TrackChunk chunk)
  {
    for (int i = chunksAlive.Count - 1; i >= 0; i--)
      if (chunksAlive[i].chunk == chunk) return i;

    return -1;
  }

  /// <summary>
  /// The index advances only when nothing was removed, because RemoveAt shifts the next chunk into
  /// slot i. Recorded lengths are left untouched.
  /// </summary>
  public void RemoveChunksWithIdBelow(int id)
  {
    int i = 0;
    while (i < chunksAlive.Count)
    {
      if (chunksAlive[i].chunk.id < id)
      {
        TrackChunkBehaviorPool.Instance.ReturnInstance(chunksAlive[i]);
        chunksAlive.RemoveAt(i);
      }
      else
      {
        i++;
      }
    }
  }

  /// <summary>
  /// Transfers ownership: chunks are appended after the other path's own, lengths are recomputed
  /// from the chunks, nothing returns to the pool, and this path ends empty.
  /// </summary>
  public void MigrateChunksTo(TrackPath otherPath)
  {
    for (int i = 0; i < chunksAlive.Count; i++)
    {
      otherPath.chunksAlive.Add(chunksAlive[i]);
      otherPath.createdSegmentsLength.Add(chunksAlive[i].chunk.Length());
    }

    chunksAlive.Clear();
    createdSegmentsLength.Clear();
  }
  
  /// <summary>
  /// Pools the chunk only when it was listed, so a repeated call does nothing.
  /// </summary>
  public void RemoveChunkBehavior(TrackChunkBehavior chunk)
  {
    if (chunksAlive.Remove(chunk))
    {
      TrackChunkBehaviorPool.Instance.ReturnInstance(chunk);
    }
  }

  public TrackChunkBehavior GetLastChunkBehavior()
  {
    return chunksAlive.Count > 0 ? chunksAlive[chunksAlive.Count - 1] : null;
  }  

  public TrackChunk GetFirstChunk()
  {
    return chunksAlive.Count > 0 ? chunksAlive[0].chunk : null;
  }
  
  public TrackChunk GetLastChunk()
  {
    return chunksAlive.Count > 0 ? chunksAlive[chunksAlive.Count - 1].chunk : null;
  }

  public TrackChunk GetNextChunk(TrackChunk chunk)
  {
    for (int i = 0; i < chunksAlive.Count; i++)
      if (chunksAlive[i].chunk == chunk && i + 1 < chunksAlive.Count)
        return chunksAlive[i + 1].chunk;

    return null;
  }

  /// <summary>
  /// Needs at least one live chunk. Only the first and last chunks are checked: the first wins if
  /// its trackCount exceeds chunkCount, then the last, otherwise null.
  /// </summary>
  public TrackChunk GetChunk(int chunkCount)
  {
    if (chunksAlive[0].trackCount > chunkCount)
    {
      return chunksAlive[0].chunk;
    }
    else if (chunksAlive[chunksAlive.Count - 1].trackCount > chunkCount)
    {
      return chunksAlive[chunksAlive.Count - 1].chunk;
    }

    return null;
  }

  public TrackChunkBehavior GetNextChunkBehavior(TrackChunk chunk)
  {
    for (int i = 0; i < chunksAlive.Count; i++)
      if (chunksAlive[i].chunk == chunk && i + 1 < chunksAlive.Count)
        return chunksAlive[i + 1];

    return null;
  }

  public TrackChunkBehavior GetFirstChunkBehaviorBelongToSegment(Segment segment)
  {
    for (int i = 0; i < chunksAlive.Count; i++)
      if (chunksAlive[i].chunk.segment == segment)
        return chunksAlive[i];

    return null;
  }

  /// <summary>
  /// Walks forward, spending each chunk's remaining length. Chunk length 10, start 8, distance 5: 2
  /// is spent, and the next chunk is hit 3 in. Walking past the last live chunk gives an empty hit
  /// info.
  /// </summary>
  public TrackChunkHitInfo GetChunkAheadInfo(TrackChunk fromChunk, float fromChunkDistance, float distance)
  {
    int cIdx = GetChunkIndex(fromChunk);

    while (fromChunk != null && fromChunkDistance + distance > fromChunk.Length())
    {
      distance -= fromChunk.Length() - fromChunkDistance;

      cIdx++;
      if (cIdx < chunksAlive.Count)
      {
        fromChunk          = chunksAlive[cIdx].chunk;
        fromChunkDistance  = 0;
      }
      else
      {
        fromChunk = null;
      }
    }

    if (fromChunk != null)
      return fromChunk.CalculateHitInfo(fromChunkDistance + distance);

    return new TrackChunkHitInfo();
  }

  /// <summary>
  /// Walks backward, spending the offset into each chunk. Start 3, distance 5: 3 is spent, and the
  /// previous chunk is hit 2 before its end. Passing the first live chunk gives an empty hit info.
  /// </summary>
  public TrackChunkHitInfo GetChunkBehindInfo(TrackChunk fromChunk, float fromChunkDistance, float distance)
  {
    int cIdx = GetChunkIndex(fromChunk);

    while (fromChunk != null && fromChunkDistance - distance < 0)
    {
      distance -= fromChunkDistance;

      cIdx--;
      if (cIdx >= 0)
      {
        fromChunk          = chunksAlive[cIdx].chunk;
        fromChunkDistance  = fromChunk.Length();
      }
      else
      {
        fromChunk = null;
      }
    }

    if (fromChunk != null)
      return fromChunk.CalculateHitInfo(fromChunkDistance - distance);

    return new TrackChunkHitInfo();
  }

  public TrackChunkHitInfo GetChunkBelowInfo(Vector3 pos, Vector3 down, Vector3 fwd, float radius)
  {
    return GetChunkBelowInfo(pos, down, fwd, radius, true);
  }

  public TrackChunkHitInfo GetChunkBelowInfoWithoutPlatforms(Vector3 pos, Vector3 down, Vector3 fwd, float radius)
  {
    return GetChunkBelowInfo(pos, down, fwd, radius, false);
  }

  /// <summary>
  /// Probes the point radius along down. Among the chunks that report it inside, the one whose hit
  /// waypoint is nearest wins. With no chunk, the empty info is returned without a raycast.
  /// </summary>
  private TrackChunkHitInfo GetChunkBelowInfo(Vector3 pos, Vector3 down, Vector3 fwd, float radius, bool includePlatforms)
  {
    TrackChunkHitInfo info = new TrackChunkHitInfo();
    TrackChunkHitInfo result;

    float minSqrDistance = float.MaxValue;
    Vector3 downDisplaced = pos + down * radius;

    for (int i = 0; i < chunksAlive.Count; i++)
    {
      if (chunksAlive[i].chunk.IsPointInside (downDisplaced, out result))
      {
        float sqrDistance = (downDisplaced - result.waypoint.position).sqrMagnitude;
        if (sqrDistance < minSqrDistance)
        {
          minSqrDistance = sqrDistance;
          info = result;
        }
      }
    }

    if (info.chunk != null && includePlatforms)
    {
      CheckPlatformCollision(ref info, pos, down, radius);
    }

    return info;
  }

  public TrackChunkHitInfo GetChunkBelowInfo(TrackChunk chunk, Vector3 pos, Vector3 down, Vector3 fwd, float radius)
  {
    return GetChunkBelowInfo(chunk, pos, down, fwd, radius, true);
  }

  public TrackChunkHitInfo GetChunkBelowInfoWithoutPlatforms(TrackChunk chunk, Vector3 pos, Vector3 down, Vector3 fwd, float radius)
  {
    return GetChunkBelowInfo(chunk, pos, down, fwd, radius, false);
  }

  /// <summary>
  /// Uses the given chunk instead of searching, then measures hitDistance from pos and optionally
  /// lets the platform raycast override the surface.
  /// </summary>
  private TrackChunkHitInfo GetChunkBelowInfo(TrackChunk chunk, Vector3 pos, Vector3 down, Vector3 fwd, float radius, bool includePlatforms)
  {
    TrackChunkHitInfo info = chunk.CalculateHitInfo(pos + down * radius);
    SmoothTrackHitInfo(ref info, pos, down, fwd, radius);
    if (includePlatforms) CheckPlatformCollision(ref info, pos, down, radius);
    return info;
  }

  private void SmoothTrackHitInfo(ref TrackChunkHitInfo hitInfo, Vector3 pos, Vector3 down, Vector3 fwd, float radius)
  {
    hitInfo.hitDistance = Vector3.Distance(pos, hitInfo.hitPoint) - radius;
  }

  /// <summary>
  /// Casts along world down, not the down argument, from one unit above pos for up to 32 units with
  /// the fixed mask. A hit replaces the point and normal. Forward is flattened and then projected
  /// onto the hit plane, so it runs along the new surface.
  /// </summary>
  private void CheckPlatformCollision(ref TrackChunkHitInfo hitInfo, Vector3 pos, Vector3 down, float radius)
  {
    RaycastHit downHit;
    if (Physics.Raycast(pos - Vector3.down, Vector3.down, out downHit, 32, 10240))
    {
      hitInfo.hitNormal    = downHit.normal;
      hitInfo.hitPoint     = downHit.point;
      hitInfo.hitDistance  = Vector3.Distance(pos, hitInfo.hitPoint) - radius;

      Vector3 v = hitInfo.hitForward;
      v.y = 0;
      v.Normalize();

      hitInfo.hitForward = MathUtils.PointPlaneProjection(v, hitInfo.hitNormal, Vector3.zero).normalized;
      hitInfo.hitPlatform = downHit.transform.gameObject.layer == 13;
    }
  }

  /// <summary>
  /// Scans only chunks after fromChunk, or all chunks when it is not live. Among those containing
  /// the probe and within the limits below, the smallest pathTangetDistance wins.
  /// </summary>
  public TrackChunkHitInfo GetChunkAheadAndBelowInfo(TrackChunk fromChunk, Vector3 pos, Vector3 down, float radius, float maxTangentDistance, float maxTrackDistance)
  {
    TrackChunkHitInfo info = new TrackChunkHitInfo();
    TrackChunkHitInfo result;

    float minTangentDistance = float.MaxValue;
    Vector3 downDisplaced = pos + down * radius;

    int i0 = GetChunkIndex(fromChunk) + 1;
    for (int i = i0; i < chunksAlive.Count; i++)
    {
      if (chunksAlive[i].chunk.IsPointInside (downDisplaced, out result))
      {
        float maxFloorHeight = 9999.9f;
        // Walled chunks accept hits at most their sidewall height below the track plane; other
        // chunks use a very large limit.
        if (chunksAlive[i].chunk.sidewallMeshGenerator.type == SidewallMeshGeneratorType.Wall)
          maxFloorHeight = ((SidewallMeshGeneratorWall)chunksAlive[i].chunk.sidewallMeshGenerator).sideWallHeight;

        if (result.pathTangetDistance < maxTangentDistance && 
            result.pathPlaneDistance > -maxFloorHeight      && Mathf.Abs(result.pathPlaneDistance) < maxTrackDistance && 
            result.pathTangetDistance < minTangentDistance)
        {
          minTangentDistance = result.pathTangetDistance;
          info = result;
        }
      }
    }

    return info;
  }
  
  public float GetLastChunkDistanceToPlayer(PlayerAvatar player)
  {
    TrackChunkBehavior segment = GetLastChunkBehavior();

    if (segment != null)
      return segment.chunk.GetMinDistanceToPosition(player.trans.position);

    return 0;
  }

  /// <summary>
  /// Returns the rest of the player's chunk plus every later live chunk. Length 50 with the player
  /// at 20, followed by chunks of 30 and 40, gives 30 + 30 + 40 = 100. With no chunk below the
  /// player the result is 0.
  /// </summary>
  public float GetLastChunkTrackDistanceToPlayer(PlayerAvatar player)
  {
    TrackChunk chunk = player.physics.lastChunkBelowHitInfo.chunk;

    float trackDistance;

    if (chunk != null)
    {
      trackDistance = chunk.Length() - player.physics.lastChunkBelowHitInfo.waypoint.trackDistanceAbsolute;

      int i0 = GetChunkIndex(chunk) + 1;
      for (int i = i0; i < chunksAlive.Count; i++)
        trackDistance += chunksAlive[i].chunk.Length();
    }
    else
    {
      trackDistance = 0;
    }

    return trackDistance;
  }

  /// <summary>
  /// Runs fixed stages, each re-querying the same chunk after moving position: side-wall clamp,
  /// clamp toward the next chunk's walls, ceiling clearance, lift above the floor, then a snap onto
  /// a walkable platform when snapToTrack is set and the platform lies less than 2 units inside the
  /// radius. Returns the latest hit info, or the first query's result when no chunk is below.
  /// </summary>
  public TrackChunkHitInfo CheckTrackCollisionAvatar(ref Vector3 position, ref Quaternion rotation, ref CollisionFlags lastMoveCollisionFlags, Vector3 down, Vector3 forward, bool snapToTrack, float borderRotationSpeed)
  {
    TrackChunkHitInfo info = GetChunkBelowInfo(position, down, forward, 1.0f);
    TrackChunk chunk = info.chunk;
    if (chunk == null) return info;

    float chunkPathTangetDistance = info.pathTangetDistance;
    float chunkWaypointHalfWidth  = info.waypoint.halfWidth;
    float chunkPathPlaneDistance  = info.pathPlaneDistance;

    float maxFloorHeight = 9999.0f;
    if (chunk.sidewallMeshGenerator is SidewallMeshGeneratorWall)
      maxFloorHeight = ((SidewallMeshGeneratorWall)chunk.sidewallMeshGenerator).sideWallHeight;

    // Let the player move a bit around
    if (info.pathTangetDistance > chunkWaypointHalfWidth - 1f && info.chunk.sidewallMeshGenerator.hasRightWall ||
        info.pathTangetDistance < -chunkWaypointHalfWidth + 1f && info.chunk.sidewallMeshGenerator.hasLeftWall)
    {
      // Within 1 unit of a walled edge, the avatar is pushed back to halfWidth - 1. A halfWidth of
      // 5 and a tangent distance of 4.6 give xDistance 0.6, ending near 4.0.
      float xDistance = Mathf.Abs(chunkPathTangetDistance) - (chunkWaypointHalfWidth - 1f);

      Vector3 displacement = - info.waypoint.tangent * Mathf.Sign(chunkPathTangetDistance) * xDistance;
      position   += displacement;

      Vector3 currentForward  = rotation * UnityEngine.Vector3.forward;
      Vector3 hitForward      = info.hitForward;

      // The product is negative only when the heading turns into that wall; then the rotation
      // eases toward the track direction by borderRotationSpeed * deltaTime.
      if (Mathf.Sign(chunkPathTangetDistance) * MathUtils.AngleSigned(currentForward, hitForward, info.hitNormal) < 0.0f)
      {
        rotation   = MathUtils.RotateTowards(rotation, Quaternion.LookRotation(hitForward, info.hitNormal), borderRotationSpeed * Time.deltaTime);
      }

      info = GetChunkBelowInfo(info.chunk, position, down, forward, 1.0f);
      chunkPathTangetDistance = info.pathTangetDistance;
      chunkWaypointHalfWidth  = info.waypoint.halfWidth;
      chunkPathPlaneDistance  = info.pathPlaneDistance;
    }

    // Cross check with adjacent chunks when in the chunk border
    if (!info.chunk.sidewallMeshGenerator.hasLeftWall || !info.chunk.sidewallMeshGenerator.hasRightWall)
    {
      TrackChunk nextChunk = GetNextChunk(info.chunk);
      if (nextChunk != null && (nextChunk.sidewallMeshGenerator.hasRightWall || nextChunk.sidewallMeshGenerator.hasLeftWall))
      {
        TrackWaypoint firstNextWaypoint   = nextChunk.FirstWaypoint();
        float previousChunkLengthToEnd    = info.chunk.Length() - info.waypoint.trackDistanceAbsolute;
        // The allowed half width grows with the distance left in this chunk, funnelling into the
        // walled next chunk. A next half width of 5 with 3 units left allows 8, so the clamp
        // starts at 7.
        float nextChunkWaypointHalfWidth  = firstNextWaypoint.halfWidth + previousChunkLengthToEnd;

        if (chunkPathTangetDistance > nextChunkWaypointHalfWidth - 1f && nextChunk.sidewallMeshGenerator.hasRightWall ||
            chunkPathTangetDistance < -nextChunkWaypointHalfWidth + 1f && nextChunk.sidewallMeshGenerator.hasLeftWall)
        {
          float xDistance           = Mathf.Abs(chunkPathTangetDistance) - (nextChunkWaypointHalfWidth - 1);
          Vector3 displacement      = - info.waypoint.tangent * Mathf.Sign(chunkPathTangetDistance) * xDistance;
          position                 += displacement;

          info = GetChunkBelowInfo(info.chunk, position, down, forward, 1.0f);
          chunkPathTangetDistance  = info.pathTangetDistance; 
          chunkWaypointHalfWidth   = info.waypoint.halfWidth;
          chunkPathPlaneDistance   = info.pathPlaneDistance;
        }
      }
    }

    // When in a track with ceiling, keep the player clear of the ceiling
    if (info.chunk.sidewallMeshGenerator.hasCeiling)
    {
      float floorCeilDistance = info.waypoint.GetFloorCeilDistance(chunkPathTangetDistance);

      if (chunkPathPlaneDistance > floorCeilDistance - 2.0f)
      {
        // Overlap past the 2-unit margin: a ceiling at 6 and a plane distance of 4.5 give 0.5,
        // pushed down along the normal. An overlap of 2 or more instead moves position along the
        // chunk's first forward axis toward the chunk origin and sets CollisionFlags.Above.
        float yDistance = chunkPathPlaneDistance - (floorCeilDistance - 2.0f);
        if (yDistance < 2.0f)
        {
          // Player can move down to avoid contact with ceil
          Vector3 displacement = - info.waypoint.normal * yDistance;
          position += displacement;
        }
        else
        {
          // Let the player move up, to avoid contact with track
          Vector3 displacement = Vector3.Project(info.chunk.position - position, info.chunk.FirstWaypoint().forward);
          lastMoveCollisionFlags |= CollisionFlags.Above;
          position += displacement;
        }
        info = GetChunkBelowInfo(info.chunk, position, down, forward, 1.0f);
        chunkPathTangetDistance = info.pathTangetDistance; 
        chunkWaypointHalfWidth  = info.waypoint.halfWidth;
        chunkPathPlaneDistance  = info.pathPlaneDistance;
      }
    }

    // Force move player above floor
    if (info.chunk.trackMeshGenerator.hasFloor)
    {
      // Below the floor plane, the avatar is lifted by that depth along the hit normal.
      if (chunkPathPlaneDistance < 0)
      {
        position += info.hitNormal * -chunkPathPlaneDistance;
     }
    }

    // Keep hit distance minimal with platforms
    if (snapToTrack && info.hitPlatform && Mathf.Abs(info.hitDistance) < 2.0f)
    {
      // Surface looks like a walkable floor?
      if (info.hitDistance < 0 && Vector3.Angle(Vector3.up, info.hitNormal) < MAX_SNAP_ANGLE)
        position += info.hitNormal * -(info.hitDistance - PLATFORM_SNAP_MIN_DISTANCE);
    }
        
    return info;
  }

  public bool HasItem(string itemId)
  {
    for (int i = 0; i < chunksAlive.Count; i++)
      if (chunksAlive[i].HasItem(itemId)) return true;

    return false;       
  }

  public bool HasItemType(ItemType itemType)
  {
    for (int i = 0; i < chunksAlive.Count; i++)
      if (chunksAlive[i].HasItemType(itemType)) return true;

    return false;
  }

  /// <summary>
  /// Spends a creation budget across chunks in order. Each chunk keeps creating while its queue
  /// reports progress, and MeshItemStart runs only on chunks that created something. A budget of 3,
  /// with chunk A making 2 and chunk B making 1, stops after B.
  /// </summary>
  public void CreateItemsInQueue(int amountToCreate)
  {
    bool status = false;
    for (int t = 0; t < chunksAlive.Count; t++)
    {
        status = false;
        while (chunksAlive[t].CreateItemsInQueue())
        {
            status = true;
            amountToCreate--;

            if (amountToCreate <= 0)
            {
                break;
            }
        }
        if (status)
        {
            chunksAlive[t].MeshItemStart();
        }
        if (amountToCreate <= 0)
        {
            break;
        }
    }
  }
}
