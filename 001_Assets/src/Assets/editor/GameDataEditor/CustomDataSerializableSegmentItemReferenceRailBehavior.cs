/*
 * Extends segment item editing for rails. After the base update, if the level item is a RailBase,
 * it draws the rail in the editor from the rail reference data; it also reports transform scale as
 * unused.
 */
using UnityEngine;
using GameDataEditor;

public class CustomDataSerializableSegmentItemReferenceRailBehavior : CustomDataSerializableSegmentItemReferenceBehavior {
	
	public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty) {
		IDataSerializable dataSerializable = base.Update(dataBehavior, data, ref dirty);
		
		SegmentItemReferenceRail segmentItemReferenceRail = (SegmentItemReferenceRail) dataSerializable;
		
		// drawing rail
		if (levelItem != null && levelItem is RailBase) {
			RailBase railBase = (RailBase) levelItem;
			railBase.DrawEditorRail(segmentItemReferenceRail);
		}
		
		return dataSerializable;
	}
	
	public override bool UseTransformScale() {
		return false;
	}
}
