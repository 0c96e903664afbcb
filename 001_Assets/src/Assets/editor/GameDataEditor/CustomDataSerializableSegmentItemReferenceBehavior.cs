/*
 * Specialises item reference editing for items inside a SegmentSequence, where a location is
 * stored as a chunk number plus a pose local to that track chunk. Update runs the base update,
 * then warns when the data's serializable type does not match the level item's editorType.
 * FindTrackChunk and UpdateReferenceFromPosition both pick the chunk closest to the object, using
 * bounds for big objects and a point otherwise. UpdatePositionFromReference works the other way:
 * it looks the chunk up by its stored number and places the object from it.
 */
using UnityEngine;
using GameDataEditor;

public class CustomDataSerializableSegmentItemReferenceBehavior : CustomDataSerializableItemReferenceBehavior {
	
	public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty) {
		data = base.Update(dataBehavior, data, ref dirty);
		
		// detect invalid reference type
		if (levelItem != null) {
			// The level item's editor type, as an int, is compared with the type id the factory
			// gives this data; a mismatch is only logged and the data is not converted.
			if ((int) levelItem.editorType != SegmentItemReferenceFactory.Instance.GetSerializableType(data)) {
				Debug.LogWarning("!!! CHANGE ITEM " + dataBehavior.name + " REFERENCE TYPE TO: " + levelItem.editorType);
			}
		}
		
		return data;
	}

	protected override TrackChunk FindTrackChunk(DataSerializableBehavior dataBehavior) {
		SegmentSequence segmentSequence = dataBehavior.FindParentDataWithDataOfType<SegmentSequence>();
		if (segmentSequence != null) {
			int chunkNumber;
			TrackChunk trackChunkReference;
			
			Vector3 position;
			Quaternion rotation;
			GetLocalPositionAndRotation(dataBehavior, out position, out rotation);
			
			if (levelItem != null  && levelItem.bigObject) {
				// Big objects are matched by bounds scaled by the object's local scale and offset
				// by its position; e.g. centre (0,1,0), scale (2,2,2) and position (10,0,0) give
				// centre (10,2,0).
				trackChunkReference = segmentSequence.FindClosestTrackChunk(new Bounds(Vector3.Scale(levelItem.bigObjectBounds.center, dataBehavior.transform.localScale) + position, Vector3.Scale(levelItem.bigObjectBounds.size, dataBehavior.transform.localScale)), out chunkNumber);
			} else {
				trackChunkReference = segmentSequence.FindClosestTrackChunk(position, out chunkNumber);
			}
			
			if (trackChunkReference != null) {
				return trackChunkReference;
			}
		}
		
		// Null results when there is no sequence parent or no chunk is found; the chunk number
		// found is not used here.
		return null;
	}
	
	protected override void UpdatePositionFromReference(DataSerializableBehavior dataBehavior, ItemReference itemReference) {
		SegmentItemReference segmentItemReference = (SegmentItemReference) itemReference;
		
		// matching parent segment sequence
		SegmentSequence segmentSequence = dataBehavior.FindParentDataWithDataOfType<SegmentSequence>();
		if (segmentSequence != null) {
			// Placement uses the stored chunk number; if no chunk has that number, the object
			// stays where it is.
			TrackChunk trackChunkReference = segmentSequence.GetTrackChunkByNumber(segmentItemReference.chunkNumber);
			if (trackChunkReference != null) {
				UpdatePositionFromReference(dataBehavior, itemReference, trackChunkReference, trackChunkReference.position, trackChunkReference.rotation);
			}
		}
	}	
	
	protected override bool UpdateReferenceFromPosition(DataSerializableBehavior dataBehavior, ItemReference itemReference) {
		bool dirty = false;

		SegmentItemReference segmentItemReference = (SegmentItemReference) itemReference;
		
		// matching parent segment sequence
		SegmentSequence segmentSequence = dataBehavior.FindParentDataWithDataOfType<SegmentSequence>();
		if (segmentSequence != null) {
			int newChunkNumber;
			TrackChunk trackChunkReference = null;
			
			Vector3 position;
			Quaternion rotation;
			GetLocalPositionAndRotation(dataBehavior, out position, out rotation);
			
			if (levelItem != null  && levelItem.bigObject) {
				trackChunkReference = segmentSequence.FindClosestTrackChunk(new Bounds(Vector3.Scale(levelItem.bigObjectBounds.center, dataBehavior.transform.localScale) + position, Vector3.Scale(levelItem.bigObjectBounds.size, dataBehavior.transform.localScale)), out newChunkNumber);
			} else {
				trackChunkReference = segmentSequence.FindClosestTrackChunk(position, out newChunkNumber);
			}
			

			
			// we check if a valid track chunk has been found
			if (trackChunkReference != null) {

				// we update the chunk number
				if (segmentItemReference.chunkNumber != newChunkNumber) {
					segmentItemReference.chunkNumber = newChunkNumber;
					dirty = true;
				}

				// The pose is expressed relative to the chosen chunk, and the base overload then
				// decides whether the stored reference changed.
				Vector3 newLocalPosition = trackChunkReference.TransformGlobalPositionToLocal(position);
				Quaternion newLocalRotation = trackChunkReference.TransformGlobalRotationToLocal(rotation);
				if (UpdateReferenceFromPosition(dataBehavior, itemReference, newLocalPosition, newLocalRotation, trackChunkReference)) {
					dirty = true;
				}
			} else {
				// we init the chunk number as undefined (-1)
				if (segmentItemReference.chunkNumber != -1) {
					segmentItemReference.chunkNumber = -1;
					dirty = true;
				}
			}
		}
		
		return dirty;
	}
}
