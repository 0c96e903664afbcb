/*
 * Holds one piece of track: authored waypoints in chunk-local space, the generators and modifier
 * that build it, and the chunk's placed position and rotation. Serialize persists the authored
 * part. Init interpolates the waypoints and computes local bounds. InitPosition places the chunk
 * at the end of the previous one, adds up absoluteDistance and caches inverseRotation. Point
 * tests, hit queries and item placement move world points into local space with that cached
 * rotation and look them up on interpolatedWaypoints. Hit results are then moved back to world
 * space, so Init and InitPosition must run before any of these queries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameData;
/// <summary>
/// 赛道块
/// </summary>
public sealed class TrackChunk : IDataSerializable
{
    public const float TRACK_TANGENT_DISTANCE_TOLERANCE = 1.0f; // 1 meter

    [DataSerializable(factory = typeof(TrackChunkStartPositionFactory), inlineEditing = false)]
    public TrackChunkStartPosition startPosition;

    [DataSerializable(factory = typeof(TrackWaypointFactory))]
     public TrackWaypoint[] waypoints;

    [DataSerializable]
    public WaypointInterpolatorType waypointInterpolatorType;

    [DataSerializable(factory = typeof(TrackMeshGeneratorFactory))]
    public TrackMeshGenerator trackMeshGenerator;

    [DataSerializable(factory = typeof(SidewallMeshGeneratorFactory))]
    public SidewallMeshGenerator sidewallMeshGenerator;

    [DataSerializable(factory = typeof(ExtraSidewallMeshGeneratorFactory))]
    public ExtraSidewallMeshGenerator extraSidewallMeshGenerator;

    [DataSerializable(factory = typeof(ItemGeneratorFactory))]
    public ItemGenerator itemGenerator;

    [DataSerializable(factory = typeof(WaypointModifierFactory))]
    public WaypointModifier waypointModifier;

    [DataSerializable(factory = typeof(ItemReferenceFactory))]
    public ItemReference[] items;

    [DataSerializable]
     public Vector3 position;

    [DataSerializable]
    public Quaternion rotation;

    /// <summary>
    /// Index passed to TrackMaterialFactory.GetMaterial when the editor preview picks this chunk's
    /// material.
    /// </summary>
    [DataSerializable]
    public int trackInd = 0;

    /// <summary>
    /// Runtime state from here on is not written by Serialize; the parameterless constructor leaves
    /// id at -1.
    /// </summary>
    public int id;
    /// <summary>
    /// Output of Init, in chunk-local space; every hit, point and item lookup below reads this
    /// dense array, not the authored waypoints.
    /// </summary>
    public TrackWaypoint[] interpolatedWaypoints;
    /// <summary>
    /// Cached by InitPosition after position and rotation are set; the TransformGlobal* methods use
    /// it, so changing rotation alone leaves it stale.
    /// </summary>
    public Quaternion inverseRotation;
    /// <summary>
    /// Local-space box around the interpolated points, built by Init and tested against by
    /// IntersectsBounds.
    /// </summary>
    public Bounds bounds;
    public Segment segment;
    public TrackChunkDebugInfo debugInfo;
    /// <summary>
    /// Track distance at this chunk's start, summed from earlier chunks: a previous chunk at 100
    /// with Length 50 gives 150.
    /// </summary>
    public float absoluteDistance;
    //used for spawning props independent from chunk changing and reseting
    public List<ItemReference> extraDecorations;
    public TrackChunk()
        : this(-1)
    {
    }

    public TrackChunk(int id)
    {
        this.id = id;
        debugInfo.segmentId = "unknown";
    }

    /// <summary>
    /// Each field is passed by ref so the serializer can fill or read it under the given key; the
    /// runtime fields declared after trackInd are not included.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("startPosition", ref startPosition, DefaultDataSerializableFactory<TrackChunkStartPosition>.Instance);
        dataSerializer.Serialize("waypoints", ref waypoints, DefaultDataSerializableFactory<TrackWaypoint>.Instance);

        dataSerializer.Serialize("waypointInterpolatorType", ref waypointInterpolatorType);
        dataSerializer.Serialize("trackMeshGenerator", ref trackMeshGenerator, TrackMeshGeneratorFactory.Instance);
        dataSerializer.Serialize("sidewallMeshGenerator", ref sidewallMeshGenerator, SidewallMeshGeneratorFactory.Instance);
        dataSerializer.Serialize("extraSidewallMeshGenerator", ref extraSidewallMeshGenerator, ExtraSidewallMeshGeneratorFactory.Instance);
        dataSerializer.Serialize("itemGenerator", ref itemGenerator, ItemGeneratorFactory.Instance);
        dataSerializer.Serialize("waypointModifier", ref waypointModifier, WaypointModifierFactory.Instance);

        dataSerializer.Serialize("items", ref items, DefaultDataSerializableFactory<ItemReference>.Instance);

        dataSerializer.Serialize("trackInd", ref trackInd);

        dataSerializer.Serialize("position", ref position);
        dataSerializer.Serialize("rotation", ref rotation);
    }

    public bool CanBeInitialized()
    {
        // Two waypoints is the minimum that forms a segment to interpolate and to loop over in
        // IsPointInside.
        return waypoints != null && waypoints.Length >= 2;
    }

    public void Init(int interpolationResolution)
    {
        // The interpolator is chosen by waypointInterpolatorType and receives the resolution
        // unchanged.
        interpolatedWaypoints = WaypointInterpolatorFactory.GetInterpolator(waypointInterpolatorType).Generate(waypoints, interpolationResolution);
        if(interpolatedWaypoints.Length>0)
        {
            // calculate chunk bounds
            Vector3 min, max;
            min = max = interpolatedWaypoints[0].position;
            // Index 0 seeds min and max, so the loop stops above it; points (0,0,0), (2,1,5) and
            // (-1,0,3) give min (-1,0,0) and max (2,1,5).
            for(int i = interpolatedWaypoints.Length - 1; i > 0; i--)
            {
                min = Vector3.Min(min, interpolatedWaypoints[i].position);
                max = Vector3.Max(max, interpolatedWaypoints[i].position);
            }
            bounds.SetMinMax(min, max);
        }
        else
        {
            // With no interpolated points the bounds collapse to a zero-size box at the local
            // origin.
            bounds.SetMinMax(Vector3.zero, Vector3.zero);
        }
    }

    /// <summary>
    ///  Set chunk local position & rotation from previous chunk
    /// </summary>
    /// <param name="lastChunk">Last chunk</param>
    public void InitPosition(TrackChunk lastChunk)
    {
        InitPosition(lastChunk, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Set chunk local position & rotation from provided default
    /// </summary>
    /// <param name="defaultPosition">Default position</param>
    /// <param name="defaultRotation">Default rotation</param>
    public void InitPosition(Vector3 defaultPosition, Quaternion defaultRotation)
    {
        InitPosition(null, defaultPosition, defaultRotation);
    }

    /// <summary>
    /// Set chunk local position & rotation from previous chunk or provided default if last chunk is not specified
    /// </summary>
    /// <param name="lastChunk">Last chunk</param>
    /// <param name="defaultPosition">Default position</param>
    /// <param name="defaultRotation">Default rotation</param>
    public void InitPosition(TrackChunk lastChunk, Vector3 defaultPosition, Quaternion defaultRotation)
    {
        // The previous chunk's last authored waypoint is transformed by that chunk's position and
        // rotation, so this chunk's local origin lands on that end point and faces along its
        // forward, with world up as the up hint.
        if(lastChunk !=null)
        {
            TrackWaypoint wp = lastChunk.LastWaypoint();
            wp.Transform(lastChunk.position, lastChunk.rotation);
            // Uses the previous chunk's own absoluteDistance, so chunks must be positioned in
            // track order; the default branch leaves absoluteDistance untouched.
            absoluteDistance = lastChunk.absoluteDistance + lastChunk.Length();

            Vector3 nextPos = wp.position;
            Quaternion nextRot = Quaternion.LookRotation(wp.forward, Vector3.up);

            position = nextPos;
            rotation = nextRot;
        } else
        {
            position = defaultPosition;
            rotation = defaultRotation;
        }
        // Computed after either branch, because every global-to-local conversion depends on it.
        inverseRotation = Quaternion.Inverse(rotation);
    }

    /// <summary>
    /// Shifts first waypoint onto last waypoint of last chunk to avoid gaps
    /// </summary>
    /// <param name="lastChunk"></param>
    public void MatchLastChunkLastWaypoint(TrackChunk lastChunk)
    {
        // When the first waypoint differs from the previous chunk's last one in anything other
        // than position and rotation, it takes that waypoint's other attributes and keeps its own
        // position and rotation.
        if (lastChunk != null && lastChunk.waypoints.Length > 0 && waypoints.Length > 0)
        {
            var wayPoint = lastChunk.LastWaypoint();
            if (!waypoints[0].EqualsIgnoringPositionAndRotation(wayPoint))
            {
                // The array is copied before writing because CloneConfiguration hands the same
                // waypoints array to its copies.
                waypoints = (TrackWaypoint[])waypoints.Clone();

                wayPoint.position = waypoints[0].position;
                wayPoint.rotation = waypoints[0].rotation;
                waypoints[0] = wayPoint;
            }
        }
    }

    public TrackWaypoint FirstWaypoint()
    {
        return waypoints[0];
    }

    public TrackWaypoint LastWaypoint()
    {
        return waypoints[waypoints.Length - 1];
    }

    public float Length()
    {
        // The chunk's length is whatever trackDistanceAbsolute the last authored waypoint carries;
        // nothing is recomputed here.
        return waypoints[waypoints.Length - 1].trackDistanceAbsolute;
    }

    /// <summary>
    /// Rotate, then offset: with position (0,0,10) and a 90° turn about Y, local (1,0,0) becomes
    /// (0,0,-1) and then world (0,0,9).
    /// </summary>
    public Vector3 TransformLocalPositionToGlobal(Vector3 pos)
    {
        return rotation * pos + position;
    }

    public Quaternion TransformLocalRotationToGlobal(Quaternion rot)
    {
        return rotation * rot;
    }

    /// <summary>
    /// The exact inverse of the method above, which holds only while inverseRotation matches
    /// rotation.
    /// </summary>
    public Vector3 TransformGlobalPositionToLocal(Vector3 pos)
    {
        return inverseRotation * (pos - position);
    }

    public Quaternion TransformGlobalRotationToLocal(Quaternion rot)
    {
        return inverseRotation * rot;
    }


    public bool IsPointInside(Vector3 worldPos)
    {
        TrackChunkHitInfo hitInfo;
        return IsPointInside(worldPos, out hitInfo, false);
    }
    public bool IsPointInside(Vector3 worldPos, out TrackChunkHitInfo hitInfo)
    {
        return IsPointInside(worldPos, out hitInfo, true);
    }

    /// <summary>
    /// Walks the authored segments in order. A segment is skipped only when the returned value
    /// exceeds 1 (tol is 0) for its centre line and also for both edge lines, the edges being
    /// offset by tangent times halfWidth. The first segment that is not skipped decides the result
    /// through interpolation, even if a later segment would also accept the point.
    /// </summary>
    private bool IsPointInside(Vector3 worldPos, out TrackChunkHitInfo hitInfo, bool fillHitInfo)
    {
        var localPos = TransformGlobalPositionToLocal(worldPos);
        int lastWaypointId = waypoints.Length - 1;
        for (int i = 0; i < lastWaypointId; i++)
        {
            TrackWaypoint wpFrom = waypoints[i];
            TrackWaypoint wpTo = waypoints[i + 1];

            Vector3 horOffFrom, horPosFrom;
            Vector3 horOffTo, horPosTo;

            const float tol = 0f;

            if (MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(wpFrom.position, wpTo.position, localPos) > (1f + tol))
            {
                horOffFrom = (wpFrom.tangent * wpFrom.halfWidth);
                horPosFrom = wpFrom.position - horOffFrom;
                horOffTo = (wpTo.tangent * wpTo.halfWidth);
                horPosTo = wpTo.position - horOffTo;
                if (MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(horPosFrom, horPosTo, localPos) > (1f + tol))
                {
                    horPosFrom = wpFrom.position + horOffFrom;
                    horPosTo = wpTo.position + horOffTo;
                    if (MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(horPosFrom, horPosTo, localPos) > (1f + tol))
                        continue;
                }
            }
            float t;
            // The search over interpolatedWaypoints starts at this segment's interpolatedStartAt
            // index.
            TrackWaypoint wp = WaypointInterpolator.Interpolate(interpolatedWaypoints, localPos, out t, wpFrom.interpolatedStartAt);
            // && binds tighter than ||, so t below -1 is rejected only on the first segment, while
            // t above 1 is rejected on any segment: i=2 with t=-1.5 passes, and t=1.2 fails
            // everywhere.
            if (i == 0 && t < -(1f + tol) || t > (1f + tol))
            {
                hitInfo = new TrackChunkHitInfo();
                return false;
            }

            // When the caller does not want hit info, FillHitInfo is skipped, but the out
            // parameter still has to be assigned on every path.
            if (fillHitInfo)
                hitInfo = FillHitInfo(wp, localPos);
            else
                hitInfo = new TrackChunkHitInfo();
            return true;
        }
        hitInfo = new TrackChunkHitInfo();
        return false;
    }

    public bool IntersectsBounds(Bounds worldBounds)
    {
        // Only the centre is moved into local space; the box keeps its extents and is not rotated,
        // and the caller's Bounds copy is unchanged.
        worldBounds.center = TransformGlobalPositionToLocal(worldBounds.center);
        return worldBounds.Intersects(bounds);
    }

    public TrackChunkHitInfo CalculateHitInfo(float distanceAbsolute)
    {
        // The distance is measured from this chunk's start and divided by Length into a fraction,
        // so 25 on a 50-long chunk looks up 0.5.
        TrackWaypoint wp = WaypointInterpolator.InterpolateFromTrackDistance(interpolatedWaypoints, distanceAbsolute / Length());
        // Passing the waypoint's own position makes the tangent-plane distance zero, so the hit
        // sits at zero sideways offset on that cross-section.
        return FillHitInfo(wp, wp.position);
    }

    public TrackChunkHitInfo CalculateHitInfo(Vector3 worldPos)
    {
        Vector3 localPos = TransformGlobalPositionToLocal(worldPos);
        TrackWaypoint wp = WaypointInterpolator.Interpolate(interpolatedWaypoints, localPos);
        return FillHitInfo(wp, localPos);
    }

    /// <summary>
    /// All values are computed in chunk-local space and moved to world space only by the final
    /// Transform call.
    /// </summary>
    private TrackChunkHitInfo FillHitInfo(TrackWaypoint waypoint, Vector3 localPos)
    {
        TrackChunkHitInfo hitInfo;
        hitInfo = new TrackChunkHitInfo();
        hitInfo.chunk = this;
        hitInfo.waypoint = waypoint;

        // The signed distance from the plane through the waypoint with the tangent as its normal
        // is the point's sideways offset across the track.
        hitInfo.pathTangetDistance = MathUtils.PointPlaneDistance(localPos, waypoint.tangent, waypoint.position);

        waypoint.GetTrackPositionAndNormal(hitInfo.pathTangetDistance, out hitInfo.hitPoint, out hitInfo.hitNormal);
        hitInfo.hitForward = waypoint.forward;

        // The height of the point above the track surface at that offset; hitDistance reports the
        // same value.
        hitInfo.pathPlaneDistance = MathUtils.PointPlaneDistance(localPos, waypoint.normal, hitInfo.hitPoint);
        hitInfo.hitDistance = hitInfo.pathPlaneDistance;

        // Chunk start plus the distance within the chunk: 150 + 12 gives 162.
        hitInfo.pathDistanceAbsolute = absoluteDistance + waypoint.trackDistanceAbsolute;
        hitInfo.Transform(position, rotation);

        return hitInfo;
    }

    public void GetPositionAndRotationFromItemReference(ItemReference itemReference, out Vector3 localPosition, out Quaternion localRotation)
    {
        // trackDistance is the normalized 0..1 value written by
        // GetItemReferenceFromPositionAndRotation, matching the fraction form used by
        // CalculateHitInfo.
        TrackWaypoint wp = WaypointInterpolator.InterpolateFromTrackDistance(interpolatedWaypoints, itemReference.trackDistance);
        // The offset is added in chunk-local axes without rotating it by wp.rotation, while the
        // rotation is applied relative to wp.rotation.
        localPosition = wp.position + itemReference.positionOffset;
        localRotation = wp.rotation * itemReference.trackRotation;
    }

    public void GetItemReferenceFromPositionAndRotation(Vector3 localPosition, Quaternion localRotation, ItemReference itemReference)
    {
        TrackWaypoint wp = WaypointInterpolator.Interpolate(interpolatedWaypoints, localPosition);
        itemReference.trackDistance = wp.trackDistanceNormalized;
        itemReference.positionOffset = localPosition - wp.position;
        // Stored relative to the waypoint's rotation, so wp.rotation * trackRotation in
        // GetPositionAndRotationFromItemReference gives back localRotation.
        itemReference.trackRotation = Quaternion.Inverse(wp.rotation) * localRotation;
    }

    public TrackChunk CloneConfiguration()
    {
        // Shallow copy: waypoints, items and generator objects are shared with this chunk, and the
        // copy gets id -1 with no placement, interpolation or absoluteDistance. Only bounds is
        // carried over from the runtime state.
        TrackChunk res = new TrackChunk();
        res.startPosition = startPosition;
        res.waypoints = waypoints;
        res.waypointInterpolatorType = waypointInterpolatorType;
        res.trackMeshGenerator = trackMeshGenerator;
        res.sidewallMeshGenerator = sidewallMeshGenerator;
        res.extraSidewallMeshGenerator = extraSidewallMeshGenerator;
        res.itemGenerator = itemGenerator;
        res.waypointModifier = waypointModifier;
        res.trackInd = trackInd;
        res.items = items;

        res.bounds = bounds;
        return res;
    }

    /// <summary>
    /// Builds a two-waypoint chunk running from the local origin to (0,0,len) along +Z, so len 30
    /// puts the end at z 30. Width, height and side segments come from TrackManager defaults, or
    /// from the last authored waypoint of chunkCopyLookFrom when one is given. The result still
    /// needs Init and InitPosition.
    /// </summary>
    public static TrackChunk GetStraightChunk(float len, TrackChunk chunkCopyLookFrom = null)
    {
        TrackChunk chunk = new TrackChunk();
        var mgr = TrackManager.Instance;
        Debug.Log("____________");
        float trackHalfWidth = mgr.trackDefHalfWidth;
        float trackHeight = mgr.trackDefHeight;
        Vector2 trackLeftSegment = mgr.trackDefLeftSegment;
        Vector2 trackRightSegment = mgr.trackDefRightSegment;

        if (chunkCopyLookFrom != null)
        {
            TrackWaypoint wp = chunkCopyLookFrom.waypoints[chunkCopyLookFrom.waypoints.Length - 1];
            trackHalfWidth = wp.halfWidth;
            trackHeight = wp.height;
            trackLeftSegment = wp.leftSegment;
            trackRightSegment = wp.rightSegment;
        }

        chunk.waypoints = new TrackWaypoint[2];
        chunk.waypoints[0].halfWidth = trackHalfWidth;
        chunk.waypoints[0].height = trackHeight;
        chunk.waypoints[0].leftSegment = trackLeftSegment;
        chunk.waypoints[0].rightSegment = trackRightSegment;
        chunk.waypoints[0].trackColor = Color.white;
        chunk.waypoints[0].sidewallColor = Color.white;
        chunk.waypoints[0].rotation = Quaternion.identity;

        chunk.waypoints[1].halfWidth = trackHalfWidth;
        chunk.waypoints[1].height = trackHeight;
        chunk.waypoints[1].leftSegment = trackLeftSegment;
        chunk.waypoints[1].rightSegment = trackRightSegment;
        chunk.waypoints[1].position = new Vector3(0f, 0f, len);
        chunk.waypoints[1].trackColor = Color.white;
        chunk.waypoints[1].sidewallColor = Color.white;
        chunk.waypoints[1].rotation = Quaternion.identity;

        if(chunkCopyLookFrom != null)
        {
            chunk.waypointInterpolatorType = chunkCopyLookFrom.waypointInterpolatorType;
            // Generator objects are shared with the source chunk, not copied.
            chunk.trackMeshGenerator = chunkCopyLookFrom.trackMeshGenerator;
            chunk.sidewallMeshGenerator = chunkCopyLookFrom.sidewallMeshGenerator;
        } else
        {
            chunk.waypointInterpolatorType = WaypointInterpolatorType.CubicHermitSpline;
            chunk.trackMeshGenerator = (TrackMeshGenerator)TrackMeshGeneratorFactory.Instance.GetInstance(1);
            chunk.sidewallMeshGenerator = (SidewallMeshGenerator)SidewallMeshGeneratorFactory.Instance.GetInstance(1);
        }

        return chunk;
    }

    /// <summary>
    /// Mirrors the chunk across its local x = 0 plane. The arrays are copied, and each item is
    /// cloned, before any edit, so chunks made by CloneConfiguration keep their own data.
    /// interpolatedWaypoints and bounds are not updated here, so Init has to run again afterwards.
    /// </summary>
    public void Flip()
    {
        startPosition.position.x = -startPosition.position.x;

        waypoints = (TrackWaypoint[])waypoints.Clone();
        for (int i = 0; i < waypoints.Length; i++)
        {
            waypoints[i].position.x *= -1;
            waypoints[i].rotation = MirrorRotation(waypoints[i].rotation);
            // Left and right swap sides, and then their x is negated: left (-2,0.5) and right
            // (3,0.5) become left (-3,0.5) and right (2,0.5).
            Vector2 tmp = waypoints[i].leftSegment;
            waypoints[i].leftSegment = waypoints[i].rightSegment;
            waypoints[i].rightSegment = tmp;
            waypoints[i].leftSegment.x *= -1;
            waypoints[i].rightSegment.x *= -1;
        }

        items = (ItemReference[])items.Clone();
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = items[i].Clone();
            items[i].positionOffset.x *= -1;
            items[i].trackRotation = MirrorRotation(items[i].trackRotation);
            // Negating the x scale mirrors the item's geometry to match its mirrored position and
            // rotation.
            items[i].scale.x *= -1;
        }
    }

    /// <summary>
    /// Mirroring in x keeps the angle but negates the axis's y and z parts: 30° about Y becomes 30°
    /// about -Y, so a right-hand turn becomes a left-hand turn.
    /// </summary>
    private Quaternion MirrorRotation(Quaternion rotation)
    {
        float angle;
        Vector3 axis;
        rotation.ToAngleAxis(out angle, out axis);

        axis[1] *= -1;
        axis[2] *= -1;
        rotation = Quaternion.AngleAxis(angle, axis);
        return rotation;
    }

    /// <summary>
    /// Useful when need to add decorations from Update(), EndOfFrame or any other method that will be registerd
    /// after chunk is initialised. To retain sync with chunk decorations extra decorations must be supplyed 
    /// every frame or can be removed when changing chunk.
    /// </summary>
    /// <param name="itemReference">Item to be added</param>
    public void AddExtraDecoration(ItemReference itemReference)
    {
        // The list is created on first use; RemoveExtraDecorations sets it back to null, and the
        // next add starts a new list.
        if(extraDecorations==null)
            extraDecorations = new List<ItemReference>();
        extraDecorations.Add(itemReference);
    }

    public void RemoveExtraDecorations()
    {
        extraDecorations = null;
    }

    /// <summary>
    /// Use at chunk initialisations from extension sources to add items that should also spawn at the chunk start
    /// </summary>
    /// <param name="itemsToAdd"></param>
    public void AddItems(ItemReference[] itemsToAdd)
    {
        // An empty input changes nothing. With no existing items the given array is adopted as is.
        // Otherwise a new array holds the old items first: 3 existing and 2 added give 5, with the
        // new items at indices 3 and 4.
        if(itemsToAdd.Length > 0)
        {
            if(items == null || items.Length == 0)
            {
                items = itemsToAdd;
            }
            else
            {
                ItemReference[] combinedItems = new ItemReference[items.Length + itemsToAdd.Length];
                Array.Copy(items, combinedItems, items.Length);
                Array.Copy(itemsToAdd, 0, combinedItems, items.Length, itemsToAdd.Length);
                items = combinedItems;
            }
        }
    }

    /// <summary>
    /// Horizontal distance only: Y is ignored and squared distances are compared before a single
    /// square root, so a local offset of (3,?,4) from the nearer end waypoint gives 5.
    /// </summary>
    public float GetMinDistanceToPosition(Vector3 pos)
    {
        pos = TransformGlobalPositionToLocal(pos);
        Vector3 pos0 = waypoints[0].position - pos;
        Vector3 pos1 = waypoints[waypoints.Length - 1].position - pos;
        float d0 = pos0.x * pos0.x + pos0.z * pos0.z;
        float d1 = pos1.x * pos1.x + pos1.z * pos1.z;
        return Mathf.Sqrt(Mathf.Min(d0, d1));
    }

    /// <summary>
    /// Returns the farthest of the last waypoint's left, middle and right points in the XZ plane:
    /// squares 16, 25 and 36 give 6.
    /// </summary>
    public float GetLastWaypointDistanceToPosition(Vector3 pos)
    {
        pos = TransformGlobalPositionToLocal(pos);
        Vector3 wpl0 = waypoints[waypoints.Length - 1].positionLeft - pos;
        Vector3 wpm0 = waypoints[waypoints.Length - 1].position -pos;
        Vector3 wpr0 = waypoints[waypoints.Length - 1].positionRight - pos;
        float l0 = wpl0.x * wpl0.x + wpl0.z * wpl0.z;
        float m0 = wpm0.x * wpm0.x + wpm0.z * wpm0.z;
        float r0 = wpr0.x * wpr0.x + wpr0.z * wpr0.z;
        return Mathf.Sqrt(Mathf.Max(Mathf.Max(l0, m0), r0));
    }

    public bool IsValid()
    {
        // The extra sidewall generator, item generator and modifier are optional; the editor
        // preview draws the extra sidewall only when it is set.
        return waypoints != null && waypoints.Length > 1 && sidewallMeshGenerator != null && trackMeshGenerator != null;
    }
}
