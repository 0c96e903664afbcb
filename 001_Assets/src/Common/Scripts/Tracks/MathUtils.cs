using UnityEngine;

// Small geometry helpers of the game: unclamped lerps for the waypoint interpolation, point/plane and point/segment
// projections for the track hit tests, signed angles, rotation steps, a frame-rate smoothing and the intercept point
// for the spear throwers.
public static class MathUtils
{
  #region Lerp (t is not clamped: the callers clamp it when they need to)
  public static float Lerp(float a, float b, float t)
  {
    return a + (b - a) * t;
  }

  public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
  {
    return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
  }

  public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
  {
    return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
  }

  public static Color32 Lerp(Color32 a, Color32 b, float t)
  {
    return new Color32(LerpByte(a.r, b.r, t), LerpByte(a.g, b.g, t), LerpByte(a.b, b.b, t), LerpByte(a.a, b.a, t));
  }

  private static byte LerpByte(byte a, byte b, float t)
  {
    return (byte)Mathf.Clamp(a + (b - a) * t, 0f, 255f);
  }
  #endregion

  #region Planes and segments
  // Signed distance of 'point' from the plane through 'planePoint' with the unit normal 'planeNormal'
  public static float PointPlaneDistance(Vector3 point, Vector3 planeNormal, Vector3 planePoint)
  {
    return Vector3.Dot(point - planePoint, planeNormal);
  }

  // 'point' moved along the unit normal onto the plane through 'planePoint'
  public static Vector3 PointPlaneProjection(Vector3 point, Vector3 planeNormal, Vector3 planePoint)
  {
    return point - planeNormal * PointPlaneDistance(point, planeNormal, planePoint);
  }

  // Where 'point' falls on the line from 'from' (t = 0) to 'to' (t = 1), seen from above (y ignored); t is not
  // clamped, so t < 0 lies before the segment and t > 1 after it
  public static float ProjectPointToLineSegmentIgnoringYAndReturnT(Vector3 from, Vector3 to, Vector3 point)
  {
    float dx = to.x - from.x;
    float dz = to.z - from.z;
    float lengthSqr = dx * dx + dz * dz;
    if (lengthSqr <= 0f)
      return 0f;

    return ((point.x - from.x) * dx + (point.z - from.z) * dz) / lengthSqr;
  }
  #endregion

  #region Angles and rotations
  // Angle in degrees from 'from' to 'to' turning around 'axis', with the sign Quaternion.AngleAxis(angle, axis) has
  // (positive: clockwise seen from the tip of the axis)
  public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis)
  {
    return Mathf.Atan2(Vector3.Dot(axis, Vector3.Cross(from, to)), Vector3.Dot(from, to)) * Mathf.Rad2Deg;
  }

  // 'from' turned towards 'to' by at most maxDegreesDelta degrees
  public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
  {
    float angle = Quaternion.Angle(from, to);
    if (angle <= maxDegreesDelta || angle == 0f)
      return to;

    return Quaternion.Slerp(from, to, maxDegreesDelta / angle);
  }

  // Moves 'current' towards 'target' as a critically damped spring reaching it in about 'smoothTime' seconds,
  // over this frame's Time.deltaTime (Unity's Mathf.SmoothDamp)
  public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
  {
    return Mathf.SmoothDamp(current, target, ref velocity, smoothTime);
  }

  #endregion

  #region Intercepting a moving target
  // Where a shot from 'from' at 'shotSpeed' meets a target now at 'target' moving with 'targetVelocity' (units per
  // second); false when the shot can never catch it
  public static bool CalculateIntersection(Vector3 from, Vector3 target, Vector3 targetVelocity, float shotSpeed, out Vector3 intersection)
  {
    float t;
    if (InterceptTime(target - from, Vector3.Dot(target - from, targetVelocity), targetVelocity.sqrMagnitude, shotSpeed, out t))
    {
      intersection = target + targetVelocity * t;
      return true;
    }
    intersection = target;
    return false;
  }

  // The same on the ground plane (x, z as a Vector2)
  public static bool CalculateIntersection(Vector2 from, Vector2 target, Vector2 targetVelocity, float shotSpeed, ref Vector2 intersection)
  {
    Vector2 toTarget = target - from;
    float t;
    if (InterceptTime(new Vector3(toTarget.x, toTarget.y, 0f), Vector2.Dot(toTarget, targetVelocity), targetVelocity.sqrMagnitude, shotSpeed, out t))
    {
      intersection = target + targetVelocity * t;
      return true;
    }
    return false;
  }

  // Smallest t >= 0 with |toTarget + v t| = shotSpeed t, that is (v.v - s^2) t^2 + 2 (toTarget.v) t + toTarget^2 = 0
  private static bool InterceptTime(Vector3 toTarget, float dotToTargetVelocity, float velocitySqr, float shotSpeed, out float time)
  {
    float a = velocitySqr - shotSpeed * shotSpeed;
    float b = 2f * dotToTargetVelocity;
    float c = toTarget.sqrMagnitude;
    time = 0f;

    if (Mathf.Abs(a) < 0.0001f)
    {
      // as fast as the target: one crossing at most
      if (b >= 0f)
        return false;
      time = -c / b;
      return true;
    }

    float discriminant = b * b - 4f * a * c;
    if (discriminant < 0f)
      return false;

    float root = Mathf.Sqrt(discriminant);
    float t1 = (-b - root) / (2f * a);
    float t2 = (-b + root) / (2f * a);
    float tMin = Mathf.Min(t1, t2);
    float tMax = Mathf.Max(t1, t2);

    if (tMin >= 0f)
      time = tMin;
    else if (tMax >= 0f)
      time = tMax;
    else
      return false;
    return true;
  }
  #endregion

  #region Random and bounds
  // -1 or 1, as likely
  public static float RandomSign()
  {
    return Random.value < 0.5f ? -1f : 1f;
  }

  // A random point inside the unit sphere's upper half (y >= 0)
  public static Vector3 InsideUnitHemisphere()
  {
    Vector3 p = Random.insideUnitSphere;
    p.y = Mathf.Abs(p.y);
    return p;
  }

  public static Bounds NewBounds(Vector3 center, Vector3 size)
  {
    return new Bounds(center, size);
  }
  #endregion
}
