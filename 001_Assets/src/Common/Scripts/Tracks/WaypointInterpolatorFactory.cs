/*
 * Maps an interpolator type to one shared static instance per type, returned on every call, so all
 * callers use the same object; any unlisted type gets the linear interpolator.
 */
using UnityEngine;

public class WaypointInterpolatorFactory
{
  private static WaypointInterpolatorCubicHermitSpline  cspline     = new WaypointInterpolatorCubicHermitSpline();
  private static WaypointInterpolatorLineal             lineal      = new WaypointInterpolatorLineal();
  private static WaypointInterpolatorDeCasteljau        decasteljau = new WaypointInterpolatorDeCasteljau();

  public static WaypointInterpolator GetInterpolator(WaypointInterpolatorType type)
  {
    switch (type)
    {
      case WaypointInterpolatorType.CubicHermitSpline: return cspline;
      case WaypointInterpolatorType.Lineal:            return lineal;
      case WaypointInterpolatorType.DeCasteljau:       return decasteljau;

      default: return lineal;
    }
  }
}
