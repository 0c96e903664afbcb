// The level's track data: segments in the game's binary DataSerializer format, shipped as Resources/Segments/<road name>.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelDataTests
{
    public LevelDataTests() { StartedGame.Ensure(); }

    [Fact]
    public void SegmentAndItsItemsBase64ParametersAreWrittenAndReadBackEqual()
    {
        GameObject go = new GameObject("walker");
        try
        {
            // the item's parameters as the editor saves them (ItemFactory.GetItemDefaultParameters)
            ItemWalkInsideRadius walker = go.AddComponent<ItemWalkInsideRadius>();
            // Default parameters are serialized and base64-encoded, the form in which a
            // SegmentItemReference stores them.
            walker.LoadDefaultParameters();
            string parameters = StringUtil.EncodeTo64(DataSerializer.Serialize(walker));

            TrackChunk chunk = new TrackChunk();
            // Two waypoints, the second 50 ahead in z and 5 down, both with half-width 17.
            chunk.waypoints = new TrackWaypoint[2];
            chunk.waypoints[0].halfWidth = chunk.waypoints[1].halfWidth = 17f;
            chunk.waypoints[1].position = new Vector3(0f, -5f, 50f);
            chunk.trackMeshGenerator = TrackMeshGeneratorFactory.Instance.GetGenerator(TrackMeshGeneratorType.Default);
            chunk.sidewallMeshGenerator = SidewallMeshGeneratorFactory.GetGenerator(SidewallMeshGeneratorType.Wall);
            SegmentItemReference item = new SegmentItemReference();
            item.itemId = "walker";
            item.chunkNumber = 0;
            item.trackDistance = 0.5f;
            item.positionOffset = new Vector3(2f, 1f, 0f);
            item.parameters = parameters;
            SegmentSequence written = new SegmentSequence();
            written.chunks = new[] { chunk };
            written.itemsSets = new[] { new SegmentItemsSet() };
            written.itemsSets[0].items = new[] { item };

            // Written and read with the same factory instance; the asserts then compare each
            // written field with what came back.
            byte[] bytes = DataSerializer.Serialize(written, SegmentFactory.Instance);
            SegmentSequence read = (SegmentSequence)DataSerializer.Deserialize(bytes, SegmentFactory.Instance);

            TrackChunk readChunk = Assert.Single(read.chunks);
            Assert.Equal(new Vector3(0f, -5f, 50f), readChunk.waypoints[1].position);
            Assert.Equal(17f, readChunk.waypoints[1].halfWidth);
            Assert.Equal(TrackMeshGeneratorType.Default, readChunk.trackMeshGenerator.type);
            Assert.Equal(SidewallMeshGeneratorType.Wall, readChunk.sidewallMeshGenerator.type);
            SegmentItemReference readItem = Assert.Single(Assert.Single(read.itemsSets).items);
            Assert.Equal("walker", readItem.itemId);
            Assert.Equal(0.5f, readItem.trackDistance);
            Assert.Equal(new Vector3(2f, 1f, 0f), readItem.positionOffset);
            // The parameters come back as the same base64 text.
            Assert.Equal(parameters, readItem.parameters);

            // the parameters read into a fresh item as ItemFactory.CreateItem does, and written again: the same
            ItemWalkInsideRadius fresh = go.AddComponent<ItemWalkInsideRadius>();
            // Decoding into a fresh component and encoding again must give the same text, so the
            // stored parameters round-trip too.
            DataSerializer.Deserialize(fresh, StringUtil.DecodeFrom64ToByteArray(readItem.parameters));
            Assert.Equal(parameters, StringUtil.EncodeTo64(DataSerializer.Serialize(fresh)));
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void ShippedRoadIsLoadedAndAMissingRoadIsReportedAndSkipped()
    {
        // Console output is captured during the load so the report for the road that doesn't exist
        // can be checked; the finally restores the console even if loading throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Segment[] segments;
        Console.SetOut(log);
        try
        {
            segments = new SegmentAssetGroup(new[] { "road1", "noSuchRoad" }).GetAssetsByFlavor();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("找不到道路", log.ToString());
        Assert.Contains("noSuchRoad", log.ToString());

        // Only road1 is loaded, and noSuchRoad is skipped after being reported.
        SegmentSequence road = Assert.IsType<SegmentSequence>(Assert.Single(segments));
        Assert.Equal("road1", road.id);
        Assert.Equal(1f, road.probability);

        // the chunks as the track generator takes them from the segment
        road.Init(0);
        TrackChunk last = null;
        List<string> lengthsAndItems = new List<string>();
        // Each chunk is placed after the previous one (null for the first) and its waypoints
        // interpolated before its length is read; ids are sorted ordinally so the string doesn't
        // depend on item order.
        while (road.HasNextChunk())
        {
            TrackChunk chunk = road.GetNextChunk();
            chunk.InitPosition(last);
            chunk.Init(TrackGenerator.WAYPOINT_INTERPOLATION_RESOLUTION);
            List<string> ids = new List<string>();
            foreach (ItemReference item in chunk.items) ids.Add(item.itemId);
            ids.Sort(StringComparer.Ordinal);
            lengthsAndItems.Add(Mathf.RoundToInt(chunk.Length()) + ":" + string.Join(",", ids));
            last = chunk;
        }
        // Four chunks of length 100, and only the last holds roadEnd.
        Assert.Equal(new[] { "100:banana,coin,fuel", "100:banana,coin,fuel", "100:banana,coin,fuel", "100:coin,roadEnd" },
            lengthsAndItems);
        // The last chunk starts after three 100-long chunks, at 300.
        Assert.Equal(300f, last.absoluteDistance);
    }
}
