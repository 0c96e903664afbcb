/*
 * Keeps a track chunk's scene object at the place the segment sequence gives that chunk. Init and
 * Update both resolve the chunk's first track instance: find the SegmentSequence parent, take this
 * proxy's index in the sorted 'chunks' array, get the first chunk number for that chunk, then get
 * the TrackChunk for that number. Its position and rotation are copied onto the local transform.
 * Update marks dirty when it moves the object but returns the data unchanged, since only the
 * transform is corrected.
 */
using UnityEngine;
using System;
using GameDataEditor;

public class CustomDataSerializableTrackChunkBehavior : CustomDataSerializableBehavior {

	public override void Init(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		TrackChunk trackChunk = FindFirstTrackChunkInstanceInGenerator(dataBehavior);
		if (trackChunk != null) {
			dataBehavior.transform.localPosition = trackChunk.position;
			dataBehavior.transform.localRotation = trackChunk.rotation;
		}
	}
	
	public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty) {
		TrackChunk trackChunk = FindFirstTrackChunkInstanceInGenerator(dataBehavior);
		if (trackChunk != null) {
			if (dataBehavior.transform.localPosition != trackChunk.position) {
				dataBehavior.transform.localPosition = trackChunk.position;
				dirty = true;
			}
			if (dataBehavior.transform.localRotation != trackChunk.rotation) {
				dataBehavior.transform.localRotation = trackChunk.rotation;
				dirty = true;
			}
		}
		return data;
	}

	TrackChunk FindFirstTrackChunkInstanceInGenerator(DataSerializableBehavior dataBehavior) {
		
		// matching parent segment sequence
		DataSerializableBehavior segmentSequenceProxy = dataBehavior.FindParentWithDataOfType(typeof(SegmentSequence));
		
		// getting related waypoints
		DataSerializableArrayBehavior waypointsArrayBehavior = dataBehavior.GetArrayBehavior("waypoints");
		if (segmentSequenceProxy == null || waypointsArrayBehavior == null) {
			return null;
		}
		
		SegmentSequence segmentSequence = (SegmentSequence) segmentSequenceProxy.GetDataSerializable();
		DataSerializableArrayBehavior chunksArrayBehavior = segmentSequenceProxy.GetArrayBehavior("chunks");
		
		if (segmentSequence == null || segmentSequence.chunks == null || chunksArrayBehavior == null) {
			return null;
		}
		
		DataSerializableProxyBehavior[] chunkProxies = chunksArrayBehavior.GetSortedProxies();
		int chunkIndex = Array.IndexOf(chunkProxies, dataBehavior);
		// The index must also fit the data's chunks array, since the proxy list and the data are
		// checked separately.
		if (chunkIndex < 0 || chunkIndex >= segmentSequence.chunks.Length) {
			return null;
		}
		
		// we retrieve the first chunk number matching that chunk index
		int chunkNumber = segmentSequence.GetFirstTrackChunkNumber(segmentSequence.chunks[chunkIndex]);
		if (chunkNumber < 0) {
			return null;
		}
		
		// retrieving the equivalent chunk specified
	    TrackChunk trackChunk = segmentSequence.GetTrackChunkByNumber(chunkNumber, false);
		return trackChunk;
	}
	
	public override bool UseTransformPosition() {
		return true;
	}
	
	public override bool UseTransformRotation() {
		return true;
	}
}
