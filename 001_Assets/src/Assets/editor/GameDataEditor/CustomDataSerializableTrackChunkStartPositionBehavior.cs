/*
 * Marks a track chunk start position with a blue sphere of radius 1.5, drawn the same whether or
 * not it is selected, and reports only the transform position as used.
 */
using UnityEngine;
using GameDataEditor;


public class CustomDataSerializableTrackChunkStartPositionBehavior : CustomDataSerializableBehavior {

	public override void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(Vector3.zero, 1.5f);
	}

	public override void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		OnDrawGizmos(dataBehavior, data);
	}
	
	public override bool UseTransformPosition() {
		return true;
	}
}
