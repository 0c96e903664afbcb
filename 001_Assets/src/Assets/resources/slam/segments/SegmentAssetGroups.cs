/*
 * Builds a single segment group from LevelRoad's road names and hands out that one group for
 * segment requests and statistics.
 */
using UnityEngine;

public class SegmentAssetGroups {
    private SegmentAssetGroup assetsEasy;

    public void Init() {
	   string[] rootName = LevelRoad.instance.GetRoadName();

		assetsEasy = new SegmentAssetGroup(rootName);

	    InitGroup(assetsEasy);
    }

    private void InitGroup(SegmentAssetGroup assetGroup) {
	if (assetGroup != null) {
	    assetGroup.Init();
	}
	else {
	    Debug.LogWarning("InitGroup is Null");
	}
    }

	/// <summary>
	/// Returns the single group whatever is asked; null before Init.
	/// </summary>
	public SegmentAssetGroup GetAssetGroupByDificulty() {
		return assetsEasy;
	}

    /// <summary>
    /// Fresh stats on each call; they stay empty when no group exists.
    /// </summary>
    public SegmentsStats GetAvailableSegmentsStats() {
	SegmentsStats stats = new SegmentsStats();
	
	AddStats(assetsEasy, stats);

	return stats;
    }

    private void AddStats(SegmentAssetGroup assetGroup, SegmentsStats stats) {
	if (assetGroup != null)
	    assetGroup.AddAvailableSegmentsStats(stats);
    }

}
