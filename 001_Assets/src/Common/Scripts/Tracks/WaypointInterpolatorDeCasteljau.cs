using UnityEngine;

// Curved track between the waypoints: each pair of waypoints is joined by a cubic Bezier curve that leaves the first
// along its forward and reaches the second along its forward (control points a third of the way out), sampled every
// 'resolution' units with De Casteljau's construction. The waypoints look along the curve, their up turning from
// one waypoint's up to the next; widths, segments and colours are lerped.
public class WaypointInterpolatorDeCasteljau : WaypointInterpolator
{
  public WaypointInterpolatorDeCasteljau() : base(WaypointInterpolatorType.DeCasteljau)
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

      // control points
      float d = (w2.position - w1.position).magnitude;
      Vector3 p0 = w1.position;
      Vector3 p1 = w1.position + w1.forward * (d / 3f);
      Vector3 p2 = w2.position - w2.forward * (d / 3f);
      Vector3 p3 = w2.position;

      waypoints[i].interpolatedStartAt = iii;

      for (int a = 0; a < count; a++)
      {
        float t = (float)a / n;
        Vector3 direction;
        TrackWaypoint w = new TrackWaypoint();

        w.position          = DeCasteljau(p0, p1, p2, p3, t, out direction);
        w.rotation          = Rotation(w1.rotation, w2.rotation, direction, t);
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

  // Point of the cubic Bezier curve p0..p3 at t by repeated lerps; 'direction' is the curve's direction there
  // (the last two points before the final lerp)
  private static Vector3 DeCasteljau(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t, out Vector3 direction)
  {
    Vector3 a = MathUtils.Lerp(p0, p1, t);
    Vector3 b = MathUtils.Lerp(p1, p2, t);
    Vector3 c = MathUtils.Lerp(p2, p3, t);

    Vector3 ab = MathUtils.Lerp(a, b, t);
    Vector3 bc = MathUtils.Lerp(b, c, t);

    direction = bc - ab;
    return MathUtils.Lerp(ab, bc, t);
  }

  // Looks along the curve with the up turned from r1's up to r2's; along r1..r2 when the curve gives no direction
  private static Quaternion Rotation(Quaternion r1, Quaternion r2, Vector3 direction, float t)
  {
    Quaternion r = Quaternion.Slerp(r1, r2, t);
    if (direction.sqrMagnitude < 0.000001f)
      return r;

    return Quaternion.LookRotation(direction.normalized, r * Vector3.up);
  }

  // Number of steps of at most 'step' units from w1 to w2 (one at least)
  private static int SegmentCount(TrackWaypoint w1, TrackWaypoint w2, float step)
  {
    return Mathf.Max(1, Mathf.CeilToInt((w2.position - w1.position).magnitude / step));
  }
}
