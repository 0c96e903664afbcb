/*
 * Densifies control waypoints along cubic Hermite curves, spaced roughly resolution units apart.
 * Each span is sampled on its left and right edges, and the midpoint of the two becomes the centre
 * line, so heading and banking follow both curves. Width, height and edge segments are stepped
 * linearly. Generate also writes each control waypoint's starting absolute distance and first
 * dense index, then normalizes distances on both arrays.
 */
using UnityEngine;

public class WaypointInterpolatorCubicHermitSpline : WaypointInterpolator
{
  public WaypointInterpolatorCubicHermitSpline() : base(WaypointInterpolatorType.CubicHermitSpline)
  {
  }

  public override TrackWaypoint[] Generate(TrackWaypoint[] waypoints, int resolution)
  {
    float step = resolution;

    // Calc number of interpolated waypoints previously
    int interpolatedWaypointCount = 0;
    // The first pass sizes the array with ceil(span length / resolution) samples per span, plus
    // one on the last span. Spans of 10 and 7 at resolution 4 give 3 + (2 + 1) = 6.
    for (int i = 0; i < waypoints.Length - 1; i++)
    {
      float d = (waypoints[i+1].position - waypoints[i].position).magnitude;
      int n   = Mathf.CeilToInt(d / step);
      
      if (i == waypoints.Length - 2) // Add one more at the end of track
        n++;
        
      interpolatedWaypointCount += n;
    }

    // Generate interpolated waypoints
    TrackWaypoint[] interpolatedWaypoints = new TrackWaypoint[interpolatedWaypointCount];

    int iii = 0;
    float trackDistance = 0;

    for (int i = 0; i < waypoints.Length - 1; i++)
    {
      TrackWaypoint w1    = waypoints[i];
      Vector3       w1t   = w1.tangent;
      Vector3       w1f   = w1.forward;
      Vector3       w1p   = w1.position - w1t * w1.halfWidth;
      Vector3       w1p2  = w1.position + w1t * w1.halfWidth;
      
      TrackWaypoint w2    = waypoints[i+1];
      Vector3       w2t   = w2.tangent;
      Vector3       w2f   = w2.forward;
      Vector3       w2p   = w2.position - w2t * w2.halfWidth;
      Vector3       w2p2  = w2.position + w2t * w2.halfWidth;
      
      Vector3       diff  = w2.position - w1.position;
      
      float d     = diff.magnitude;
      int n       = Mathf.CeilToInt(d / step);
      
      float t     = 0;
      float dT    = 1f / n;
      float m     = 1f / n;

      Vector3 p0  = w1.position;
      // The Hermite end tangents are the waypoint forwards scaled by the chord length d.
      Vector3 m0  = w1f * d;
      Vector3 m1  = w2f * d;

      float width     = w1.halfWidth;
      float height    = w1.height;
      Vector2 leftSeg = w1.leftSegment;
      Vector2 rightSeg= w1.rightSegment;

      float dW = (w2.halfWidth - w1.halfWidth) * m;
      float dH = (w2.height - w1.height) * m;
      Vector2 dL = (w2.leftSegment - w1.leftSegment) * m;
      Vector2 dR = (w2.rightSegment - w1.rightSegment) * m;

      waypoints[i].trackDistanceAbsolute = trackDistance;

      // dT was fixed before this increment, so the extra sample on the last span evaluates the
      // curves slightly past t = 1. Its stored position is still the span end; only its direction
      // uses the overshoot.
      if (i == waypoints.Length - 2) // Add one more at the end of track
        n++;

      waypoints[i].interpolatedStartAt = iii;

      for (int a = n - 1; a >= 0; a--)
      {
        float t0    = t+dT;
        float t03   = t0 * t0 * t0;
        float t02   = t0 * t0;
        
        // Hermite basis h00·p0 + h10·m0 + h01·p1 + h11·m1, evaluated one step ahead of the sample
        // being written.
        Vector3 p1  = (2 * t03 - 3 * t02 + 1)     * w1p     + 
                      (t03 - 2 * t02 + t0)        * m0      + 
                      (-2 * t03 + 3 * t02)        * w2p     + 
                      (t03 - t02)                 * m1;
      
        Vector3 p2  = (2 * t03 - 3 * t02 + 1)     * w1p2    + 
                      (t03 - 2 * t02 + t0)        * m0      + 
                      (-2 * t03 + 3 * t02)        * w2p2    + 
                      (t03 - t02)                 * m1;

        Vector3 c = p1 + (p2 - p1) * 0.5f;
        Vector3 distance = c - p0;
        float trackStep = distance.magnitude;

        // Each sample sits at the previous centre and faces the next one. Its up axis is the cross
        // product of that heading with the left-to-right edge direction.
        Vector3 dir = distance / trackStep;
        Vector3 dir2 = (p2 - p1).normalized;
        Vector3 r = Vector3.Cross(dir, dir2);
        Quaternion rot = Quaternion.LookRotation(dir, r);

        interpolatedWaypoints[iii].position               = p0;
        interpolatedWaypoints[iii].rotation               = rot;
        interpolatedWaypoints[iii].halfWidth              = width;
        interpolatedWaypoints[iii].height                 = height;
        interpolatedWaypoints[iii].leftSegment            = leftSeg;
        interpolatedWaypoints[iii].rightSegment           = rightSeg;
        interpolatedWaypoints[iii].trackDistanceAbsolute  = trackDistance;
        interpolatedWaypoints[iii].trackColor             = Color32.Lerp(w1.trackColor, w2.trackColor, t);
        interpolatedWaypoints[iii].sidewallColor          = Color32.Lerp(w1.sidewallColor, w2.sidewallColor, t);
        interpolatedWaypoints[iii].dontTrackCamera        = w1.dontTrackCamera || w2.dontTrackCamera;
        
        iii++;
      
        t += dT;

        width += dW;
        height += dH;
        leftSeg += dL;
        rightSeg += dR;
        
        p0 = c;
        // Absolute distance accumulates the chord lengths between successive centres.
        trackDistance += trackStep;
      }
    }

    // Normalizing before the endpoint copy gives the original first and last waypoints distances
    // of 0 and the total, so the copied endpoints keep consistent distances.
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
}
