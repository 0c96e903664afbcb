/*
 * Base class for waypoint interpolators, plus static helpers shared by all of them. Subclasses
 * override Generate to turn sparse control waypoints into a dense array. NormalizeTrackDistance
 * fills each waypoint's 0-to-1 track distance from the absolute one. The two Interpolate methods
 * sample a waypoint array either by a world position or by that normalized distance. The base
 * Generate returns null.
 */
using UnityEngine;

public class WaypointInterpolator
{
  public WaypointInterpolatorType type;

  public WaypointInterpolator(WaypointInterpolatorType type)
  {
    this.type = type;
  }

  public virtual TrackWaypoint[] Generate(TrackWaypoint[] waypoints, int resolution)
  {
    return null;
  }

  /// <summary>
  /// Does nothing unless the total is positive and both arrays have at least two entries. Divides
  /// every absolute distance by the total, then pins both arrays' endpoints to normalized 0 and 1
  /// and to absolute 0 and the total.
  /// </summary>
  protected static void NormalizeTrackDistance(float distanceAbsolute, TrackWaypoint[] waypoints, TrackWaypoint[] interpolatedWaypoints)
  {
    if (distanceAbsolute > 0 && interpolatedWaypoints.Length > 1 && waypoints.Length > 1)
    {
      float invD = 1f / distanceAbsolute;
      for (int i = interpolatedWaypoints.Length - 1; i >= 0; i--)
        interpolatedWaypoints[i].trackDistanceNormalized = interpolatedWaypoints[i].trackDistanceAbsolute * invD;

      for (int i = waypoints.Length - 1; i >= 0; i--)
        waypoints[i].trackDistanceNormalized = waypoints[i].trackDistanceAbsolute * invD;

      interpolatedWaypoints[0].trackDistanceNormalized                                    = 0f;
      interpolatedWaypoints[0].trackDistanceAbsolute                                      = 0f;
      interpolatedWaypoints[interpolatedWaypoints.Length - 1].trackDistanceNormalized     = 1f;
      interpolatedWaypoints[interpolatedWaypoints.Length - 1].trackDistanceAbsolute       = distanceAbsolute;

      waypoints[0].trackDistanceNormalized                                                = 0f;
      waypoints[0].trackDistanceAbsolute                                                  = 0f;
      waypoints[waypoints.Length - 1].trackDistanceNormalized                             = 1f;
      waypoints[waypoints.Length - 1].trackDistanceAbsolute                               = distanceAbsolute;
    }
  }

  public static TrackWaypoint Interpolate(TrackWaypoint[] waypoints, Vector3 pos)
  {
    float lastT;
    return Interpolate(waypoints, pos, out lastT, 0);
  }

  /// <summary>
  /// Walks segments from startAtIndex and takes the first whose projection parameter, measured
  /// ignoring height, is at most 1. Negative values count too, so a point behind a segment's start
  /// matches that segment. The last segment is accepted whatever t is.
  /// </summary>
  public static TrackWaypoint Interpolate(TrackWaypoint[] waypoints, Vector3 pos, out float lastT, int startAtIndex)
  {
    int waypointCount = waypoints.Length - 1;
    TrackWaypoint w = new TrackWaypoint();
    lastT = 0;
    
    for (int i = startAtIndex; i < waypointCount; i++)
    {
      float t = MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(waypoints[i].position, waypoints[i+1].position, pos);
      if (t <= 1.0f || i == waypointCount - 1) // relax if it is the end of track
      {
        TrackWaypoint w1 = waypoints[i];
        TrackWaypoint w2 = waypoints[i+1];

        // lastT keeps the raw parameter, for example 1.3 past the track end, while every field
        // uses t clamped to 0..1.
        lastT = t;
        t = Mathf.Clamp01(t);

        w.position                    = MathUtils.Lerp(w1.position, w2.position, t);
        w.rotation                    = Quaternion.Lerp(w1.rotation, w2.rotation, t);
        w.halfWidth                   = MathUtils.Lerp(w1.halfWidth, w2.halfWidth, t);
        w.height                      = MathUtils.Lerp(w1.height, w2.height, t);
        w.leftSegment                 = MathUtils.Lerp(w1.leftSegment, w2.leftSegment, t);
        w.rightSegment                = MathUtils.Lerp(w1.rightSegment, w2.rightSegment, t);
        w.trackDistanceNormalized     = MathUtils.Lerp(w1.trackDistanceNormalized, w2.trackDistanceNormalized, t);
        w.trackDistanceAbsolute       = MathUtils.Lerp(w1.trackDistanceAbsolute, w2.trackDistanceAbsolute, t);
        w.trackColor                  = MathUtils.Lerp(w1.trackColor, w2.trackColor, t);
        w.sidewallColor               = MathUtils.Lerp(w1.sidewallColor, w2.sidewallColor, t);
        w.dontTrackCamera             = w1.dontTrackCamera || w2.dontTrackCamera;

        break;
      }
    }

    // With fewer than two waypoints or no matching segment, a default waypoint is returned and
    // lastT stays 0.
    return w;
  }

  public static TrackWaypoint InterpolateFromTrackDistance(TrackWaypoint[] waypoints, float trackDistance)
  {
    int waypointCount = waypoints.Length - 1;
    TrackWaypoint w = new TrackWaypoint();

    // The input is a normalized distance clamped to 0..1, and the array's normalized distances
    // must rise along it; if no pair brackets the value, the default waypoint is returned.
    trackDistance = Mathf.Clamp01(trackDistance);

    for (int i = 0; i < waypointCount; i++)
    {
      if (trackDistance >= waypoints[i].trackDistanceNormalized && trackDistance <= waypoints[i+1].trackDistanceNormalized)
      {
        TrackWaypoint w1 = waypoints[i];
        TrackWaypoint w2 = waypoints[i+1];

        // Local fraction inside the bracketing pair: a distance of 0.25 between 0.2 and 0.4 gives
        // t = 0.05 / 0.2 = 0.25.
        float t = (trackDistance - w1.trackDistanceNormalized) / (w2.trackDistanceNormalized - w1.trackDistanceNormalized);

        w.position                    = Vector3.Lerp(w1.position, w2.position, t);
        w.rotation                    = Quaternion.Lerp(w1.rotation, w2.rotation, t);
        w.halfWidth                   = Mathf.Lerp(w1.halfWidth, w2.halfWidth, t);
        w.height                      = Mathf.Lerp(w1.height, w2.height, t);
        w.leftSegment                 = Vector2.Lerp(w1.leftSegment, w2.leftSegment, t);
        w.rightSegment                = Vector2.Lerp(w1.rightSegment, w2.rightSegment, t);
        w.trackDistanceNormalized     = Mathf.Lerp(w1.trackDistanceNormalized, w2.trackDistanceNormalized, t);
        w.trackDistanceAbsolute       = Mathf.Lerp(w1.trackDistanceAbsolute, w2.trackDistanceAbsolute, t);
        w.trackColor                  = Color32.Lerp(w1.trackColor, w2.trackColor, t);
        w.sidewallColor               = Color32.Lerp(w1.sidewallColor, w2.sidewallColor, t);
        w.dontTrackCamera             = w1.dontTrackCamera || w2.dontTrackCamera;

        break;
      }
    }

    return w;
  }
}
