/*
 * Edits one point of a segment rail's path and draws it as a red 2-unit cube. Update locates the
 * parent SegmentItemReferenceRail proxy and finds this proxy's index in the sorted 'path' array.
 * For the first point, it resets position to zero and rotation to identity, in both the data and
 * the local transform, so every path starts at the rail's origin.
 */
using UnityEngine;
using System;
using GameDataEditor;

public class CustomDataSerializableSegmentItemReferenceRailPointBehavior : CustomDataSerializableBehavior {
	
	public override void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawCube (Vector3.zero, new Vector3(2, 2, 2));
	}

	public override void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		OnDrawGizmos(dataBehavior, data);
	}
	
	
	public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty) {
		SegmentItemReferenceRailPoint pathPoint = (SegmentItemReferenceRailPoint) data;

		DataSerializableBehavior pathProxy = dataBehavior.FindParentWithDataOfType(typeof(SegmentItemReferenceRail));
		if (pathProxy == null) {
			return data;
		}
		
		DataSerializableArrayBehavior pathArrayBehavior = pathProxy.GetArrayBehavior("path");
		if (pathArrayBehavior == null) {
			return data;
		}

		DataSerializableProxyBehavior[] pathPointProxies = pathArrayBehavior.GetSortedProxies();
		int index = Array.IndexOf(pathPointProxies, dataBehavior);
		if (index < 0) {
			return data;
		}

		// Only the first point is constrained; later points keep whatever pose the user gives
		// them.
		if (index == 0) {
			if (pathPoint.position != Vector3.zero) {
				pathPoint.position = Vector3.zero;
				dataBehavior.transform.localPosition = pathPoint.position;
				dirty = true;
			}
			if (pathPoint.rotation != Quaternion.identity) {
				pathPoint.rotation = Quaternion.identity;
				dataBehavior.transform.localRotation = pathPoint.rotation;
				dirty = true;
			}
		}
		
		return dirty ? ((IDataSerializable)pathPoint) : data;
	}
	
	public override bool UseTransformPosition() {
		return true;
	}
	
	public override bool UseTransformRotation() {
		return true;
	}
}
