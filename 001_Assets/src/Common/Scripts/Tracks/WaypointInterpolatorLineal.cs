using UnityEngine;

// Straight track between the waypoints: every 'resolution' units a waypoint lerped from the two around it (position,
// rotation, widths, segments, colours), as WaypointInterpolator.Interpolate lerps them.
public class WaypointInterpolatorLineal : WaypointInterpolator
{
  public WaypointInterpolatorLineal() : this(WaypointInterpolatorType.Lineal)
  {
  }

  protected WaypointInterpolatorLineal(WaypointInterpolatorType type) : base(type)
  {
  }

  public override TrackWaypoint[] Generate(TrackWaypoint[] waypoints, int resolution)
  {
    float step = Mathf.Max(1, resolution);

    // Calc number of interpolated waypoints previously
    int interpolatedWaypointCount = 0;
    for (int i = 0; i < waypoints.Length - 1; i++)
    {
      interpolatedWaypointCount += SegmentCount(waypoints[i], waypoints[i+1], step);

      if (i == waypoints.Length - 2) // Add one more at the end of track
        interpolatedWaypointCount++;
    }

    // Generate interpolated waypoints
    TrackWaypoint[] interpolatedWaypoints = new TrackWaypoint[interpolatedWaypointCount];

    int iii = 0;
    float trackDistance = 0;
    Vector3 lastPosition = waypoints.Length > 0 ? waypoints[0].position : Vector3.zero;

    for (int i = 0; i < waypoints.Length - 1; i++)
    {
      TrackWaypoint w1 = waypoints[i];
      TrackWaypoint w2 = waypoints[i+1];
      int n = SegmentCount(w1, w2, step);
      int count = (i == waypoints.Length - 2) ? n + 1 : n; // the last segment ends on the last waypoint

      waypoints[i].interpolatedStartAt = iii;

      for (int a = 0; a < count; a++)
      {
        float t = (float)a / n;
        TrackWaypoint w = new TrackWaypoint();

        Place(ref w, w1, w2, t);
        w.halfWidth         = MathUtils.Lerp(w1.halfWidth, w2.halfWidth, t);
        w.height            = MathUtils.Lerp(w1.height, w2.height, t);
        w.leftSegment       = MathUtils.Lerp(w1.leftSegment, w2.leftSegment, t);
        w.rightSegment      = MathUtils.Lerp(w1.rightSegment, w2.rightSegment, t);
        w.trackColor        = MathUtils.Lerp(w1.trackColor, w2.trackColor, t);
        w.sidewallColor     = MathUtils.Lerp(w1.sidewallColor, w2.sidewallColor, t);
        w.dontTrackCamera   = w1.dontTrackCamera || w2.dontTrackCamera;

        trackDistance += (w.position - lastPosition).magnitude;
        lastPosition = w.position;
        w.trackDistanceAbsolute = trackDistance;
        if (a == 0)
          waypoints[i].trackDistanceAbsolute = trackDistance;

        interpolatedWaypoints[iii] = w;
        iii++;
      }
    }

    if (interpolatedWaypointCount > 0)
      NormalizeTrackDistance(interpolatedWaypoints[interpolatedWaypointCount-1].trackDistanceAbsolute, waypoints, interpolatedWaypoints);

    if (interpolatedWaypoints.Length > 0)
    {
      // Make the first and last point of the interpolated route the same as the original route
      interpolatedWaypoints[0]                              = waypoints[0];
      interpolatedWaypoints[interpolatedWaypoints.Length-1] = waypoints[waypoints.Length-1];
    }

    return interpolatedWaypoints;
  }

  // Position and rotation of the waypoint at t from w1 to w2: on the straight line between them
  protected virtual void Place(ref TrackWaypoint w, TrackWaypoint w1, TrackWaypoint w2, float t)
  {
    w.position = MathUtils.Lerp(w1.position, w2.position, t);
    w.rotation = Quaternion.Lerp(w1.rotation, w2.rotation, t);
  }

  // Number of steps of at most 'step' units from w1 to w2 (one at least)
  private static int SegmentCount(TrackWaypoint w1, TrackWaypoint w2, float step)
  {
    return Mathf.Max(1, Mathf.CeilToInt((w2.position - w1.position).magnitude / step));
  }
}
