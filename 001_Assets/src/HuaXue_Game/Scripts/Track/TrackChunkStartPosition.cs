/// <summary>
/// 赛道开始起点
/// </summary>
public struct TrackChunkStartPosition : IDataSerializable
{
    /// <summary>
    /// Chunk-local; Flip negates its x, and the editor uses it as localPosition.
    /// </summary>
    [DataSerializable]
    public UnityEngine.Vector3 position;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("position", ref position);
    }
}
