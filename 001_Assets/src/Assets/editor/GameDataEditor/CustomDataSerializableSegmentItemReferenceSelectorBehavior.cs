/*
 * Editor behaviour whose only change is reporting the transform position as used.
 */
using UnityEngine;
using GameDataEditor;

public class CustomDataSerializableSegmentItemReferenceSelectorBehavior : CustomDataSerializableBehavior {
	
	public override bool UseTransformPosition() {
		return true;
	}
}
