/*
 * Maps a serializable data object to a new custom behavior object chosen by its runtime type, and
 * returns null for any type not listed.
 */
using UnityEngine;

/// <summary>
/// factory to get custom DataSerializableBehavior through IDataSerializable type
/// </summary>
public class CustomDataSerializableBehaviorFactory
{
    public static CustomDataSerializableBehavior GetCustomBehavior(IDataSerializable data)
    {
        // Each line is an is-test and the first match returns. An object that matches several
        // lines therefore gets the earliest one, so a new entry for a type derived from a listed
        // type must go above its base type.
        if (data is TrackWaypoint)                              return new CustomDataSerializableWaypointBehavior();
        if (data is SegmentItemReferenceSelector)               return new CustomDataSerializableSegmentItemReferenceSelectorBehavior();
        if (data is SegmentItemReferenceRail)                   return new CustomDataSerializableSegmentItemReferenceRailBehavior();
        if (data is SegmentItemReference)                       return new CustomDataSerializableSegmentItemReferenceBehavior();
        if (data is ItemReference)                              return new CustomDataSerializableItemReferenceBehavior();
        if (data is TrackChunk)                                 return new CustomDataSerializableTrackChunkBehavior();
        if (data is TrackChunkStartPosition)                    return new CustomDataSerializableTrackChunkStartPositionBehavior();
        if (data is SegmentItemReferenceRailPoint)              return new CustomDataSerializableSegmentItemReferenceRailPointBehavior();
        if (data is ItemReferenceEditableTransform)             return new CustomDataSerializableItemReferenceEditableTransformBehavior();

        return null;
    }
}
