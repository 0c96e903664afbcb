using UnityEngine;

/// <summary>
/// Falling onto the surface of a water chunk: the avatar skips over it.
/// </summary>
public class EvnWaterSkip : IEvent
{
    public EvnWaterSkip()
        : base(EventCode.EVN_WATER_SKIP)
    { }

    public override bool Check()
    {
        TrackChunkHitInfo info = physics.lastChunkBelowHitInfo;

        return info.chunk != null &&
            info.chunk.trackMeshGenerator.type == TrackMeshGeneratorType.Water &&
            info.pathPlaneDistance <= 0f &&
            physics.GetGravitySpeed() < 0f;
    }
}
