/*
 * Keeps one editable-transform entry of an item reference in step with its scene object. Init
 * records the object's world pose. Update finds the parent ItemReference proxy and this proxy's
 * index in its sorted 'editableTransforms' array. If the level item keeps world positions and
 * unlockGlobalPosition is off, it snaps the object back to the recorded pose and stores the
 * resulting local pose in the data. It then copies the data into the level item entry at the same
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GameDataEditor;

public class CustomDataSerializableItemReferenceEditableTransformBehavior : CustomDataSerializableBehavior {
	
	/// <summary>
	/// World pose captured in Init and refreshed on each unlocked Update; it is the pose restored
	/// while the item is locked.
	/// </summary>
	Vector3			startingPosition;
	Quaternion 		startingRotation;
	public bool		unlockGlobalPosition;
	
	public override void Init(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		startingPosition = dataBehavior.transform.position;
		startingRotation = dataBehavior.transform.rotation;
	}
	
	public override void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data) {
	}

	public override void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}
	
	
	public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty) {
		ItemReferenceEditableTransform editableTransform = (ItemReferenceEditableTransform) data;

		DataSerializableBehavior editableTransformsProxy = dataBehavior.FindParentWithDataOfType(typeof(ItemReference));
		if (editableTransformsProxy == null) {
			return data;
		}
		
		// retrieving referenced item
		CustomDataSerializableItemReferenceBehavior customEditableItemReferenceBehavior = (CustomDataSerializableItemReferenceBehavior) editableTransformsProxy.GetCustomDataSerializableBehavior();
		if (customEditableItemReferenceBehavior == null || customEditableItemReferenceBehavior.levelItem == null || customEditableItemReferenceBehavior.levelItem.editableTransforms == null || customEditableItemReferenceBehavior.levelItem.editableTransforms.Length == 0) {
			return data;
		}
		
		// retrieving index of editable transform
		DataSerializableArrayBehavior editableTransformsArrayBehavior = editableTransformsProxy.GetArrayBehavior("editableTransforms");
		if (editableTransformsArrayBehavior == null) {
			return data;
		}

		DataSerializableProxyBehavior[] editableTransformsProxies = editableTransformsArrayBehavior.GetSortedProxies();
		// The proxy's place among its sorted siblings selects the level item entry; e.g. the third
		// proxy writes editableTransforms[2].
		int index = Array.IndexOf(editableTransformsProxies, dataBehavior);
		if (index < 0) {
			return data;
		}
		
		// we check if the editable transform index is valid
		if (index < customEditableItemReferenceBehavior.levelItem.editableTransforms.Length) {

			if (customEditableItemReferenceBehavior.levelItem.editableTransformsKeepWorldPosition && !unlockGlobalPosition) {
				
				// The world position is restored first and localPosition read afterwards, so the
				// data holds the pose relative to the parent, not the world value.
				if (dataBehavior.transform.position != startingPosition) {
					dataBehavior.transform.position = startingPosition;
					editableTransform.position = dataBehavior.transform.localPosition;
					dirty = true;
				}
				if (dataBehavior.transform.rotation != startingRotation) {
					dataBehavior.transform.rotation = startingRotation;
					editableTransform.rotation = dataBehavior.transform.localRotation;
					dirty = true;
				}
				
			} else {
				// While unlocked, whatever pose the user sets becomes the reference pose used once
				// the item is locked again.
				startingPosition = dataBehavior.transform.position;
				startingRotation = dataBehavior.transform.rotation;
			}
				
			
			editableTransform.CopyTo(customEditableItemReferenceBehavior.levelItem.editableTransforms[index]);
		}
			
		
		// editableTransform is data cast, so both branches return the same object; dirty, which
		// may already be true on entry, is what tells the caller it changed.
		return dirty ? ((IDataSerializable)editableTransform) : data;
	}
	
	public override bool UseTransformPosition() {
		return true;
	}

	public override bool UseTransformScale() {
		return true;
	}
	
	public override bool UseTransformRotation() {
		return true;
	}
}
