using UnityEngine;

// Curved track between the waypoints: each pair of waypoints is joined by a cubic Bezier curve that leaves the first
// along its forward and reaches the second along its forward (control points a third of the way out), sampled as the
// straight interpolator samples, with De Casteljau's construction. The waypoints look along the curve, their up
// turning from one waypoint's up to the next; widths, segments and colours are lerped.
public class WaypointInterpolatorDeCasteljau : WaypointInterpolatorLineal
{
  public WaypointInterpolatorDeCasteljau() : base(WaypointInterpolatorType.DeCasteljau)
  {
  }

  protected override void Place(ref TrackWaypoint w, TrackWaypoint w1, TrackWaypoint w2, float t)
  {
    // control points
    float d = (w2.position - w1.position).magnitude;
    Vector3 p1 = w1.position + w1.forward * (d / 3f);
    Vector3 p2 = w2.position - w2.forward * (d / 3f);
    Vector3 direction;

    w.position = DeCasteljau(w1.position, p1, p2, w2.position, t, out direction);
    w.rotation = Rotation(w1.rotation, w2.rotation, direction, t);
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
}
