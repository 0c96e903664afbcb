/*
 * Holds the segments loaded from a list of file names and hands out the one matching the current
 * road. Loading happens once, in Init or lazily on the first request, and gives each segment a
 * probability share. GetAssetByFlavor advances LevelRoad to its next road and returns the loaded
 * segment whose id equals that road's name, stamped with the road index.
 */
using UnityEngine;
using System;
using Howin;

public class SegmentAssetGroup {
    private Segment[] flat;
    private bool flatInit;

    private string[] fileNames;
    public SegmentAssetGroup(string[] fileNamesVal) {
	fileNames = fileNamesVal ;
    }
	
    public void Init() {
	flat = InitFlavor();
	flatInit = true;
    }

	/// <summary>
	/// Plain segments weigh 1, and sequences weigh their item set count, with an empty array still
	/// counting 1. For example, one plain segment and a sequence with 3 item sets give sum 4 and
	/// probabilities 0.25 and 0.75. A sequence with no item set array gets 0. If sum stays 0, the
	/// probabilities are left as loaded.
	/// </summary>
	private Segment[] InitFlavor(){
		Segment[] flat =  SegmentsLoader.GetGroup(fileNames);
		int sum = 0;
		for (int i=0; i!=flat.Length; ++i){
			Segment s = flat[i];
			if (s is SegmentSequence){
				SegmentSequence ssequence = s as SegmentSequence;
				if (ssequence.itemsSets != null)
					sum += Mathf.Max(ssequence.itemsSets.Length,1);
			}
			else{
				sum++;
			}
		}
		if (sum>0){
			for (int i=0; i!=flat.Length; ++i){
				Segment s = flat[i];
				if (s is SegmentSequence){
					SegmentSequence ssequence = s as SegmentSequence;
					if (ssequence.itemsSets != null)
						s.probability = (float)Mathf.Max(ssequence.itemsSets.Length,1)/sum;
					else
						s.probability = 0;
				}
				else{
					s.probability =  1.0f/sum;
				}
			}
		}
		return flat ;
	}

    public Segment[] GetAssetsByFlavor() {
	if(!flatInit) {
	    flat = InitFlavor();
	    flatInit = true;
	}
	return flat;
    }

    public Segment GetAssetByFlavor() {
	Segment[] assets = GetAssetsByFlavor();
	if (assets == null || assets.Length==0) {
	    Debug.LogWarning("Requested asset of flavor but no asset was found");
	    return null;
	}

	// Each call moves LevelRoad to its next road before the lookup; null is returned when no
	// segment id matches that road's name.
	LevelRoad.instance.CreatNextRoad();
	int inde = LevelRoad.instance.GetRoadNameInd(LevelRoad.instance.GetRoadInd());

	string roadName = LevelRoad.instance.GetRoadName(inde);
	for(int i =0; i < assets.Length; i++){
		if (assets[i].id.Equals(roadName)){
			assets[i].roadInd = LevelRoad.instance.GetRoadInd();
			return assets[i];
		}
	}

	return null;
    }
	
    /// <summary>
    /// Reads the cached array directly, so before Init or a first request nothing is added.
    /// </summary>
    public void AddAvailableSegmentsStats(SegmentsStats stats) {
	AddStats(flat, stats);
    }
    private void AddStats(Segment[] segments, SegmentsStats stats) {
	if (segments == null)
	    return;
	for(int i = 0; i < segments.Length; i++)
	    stats.UpdateStats(segments[i]);
    }
}
