/*
 * Carries the result of a track query: the chunk and waypoint hit, the surface point, normal and
 * forward, and distances. TrackChunk.FillHitInfo fills it in local space, then calls Transform.
 */
using UnityEngine;


//碰撞测试
public struct TrackChunkHitInfo
{
    public bool hitPlatform;
    public Vector3 hitPoint;
    public Vector3 hitNormal;
    public Vector3 hitForward;
    public float hitDistance;
    public Quaternion hitRotate;
    public TrackChunk chunk;
    public TrackWaypoint waypoint;
    public float pathTangetDistance;
    public float pathPlaneDistance;
    public float pathDistanceAbsolute;
    public void Clear()
    {
        chunk = null;
        hitPlatform = false;
        hitForward = hitNormal = hitPoint = Vector3.zero;
        hitRotate = Quaternion.identity;
        hitDistance = pathPlaneDistance = pathTangetDistance = 0f;
    }

    /// <summary>
    /// Moves the point and directions to world space; distances are unaffected by this rigid move.
    /// </summary>
    public void Transform(Vector3 tPosition, Quaternion tRotation)
    {
        waypoint.Transform(tPosition, tRotation);

        hitRotate = tRotation;

        hitPoint = tRotation * hitPoint + tPosition;
        hitNormal = tRotation * hitNormal;
        hitForward = tRotation * hitForward;
    }
}
