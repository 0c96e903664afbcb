/*
 * Snaps a level item onto a track chunk using a dock point marked by this object. DockTo measures
 * the chunk at the dock point's world position. It moves the item by the gap between the dock
 * point and either the track hit point or the waypoint's ceiling position. It then adds offset
 * rotated by the item's rotation.
 */
using UnityEngine;

public class LevelItemDockBehavior : MonoBehaviour {
	public enum DockType
	{
		None,
		Track,
		Ceil
	}
	
	public DockType dock = DockType.Track;
	public Vector3 offset = new Vector3();

	public void OnDrawGizmos() {
		OnDrawGizmosSelected();
	}
	
	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, Vector3.one);
	}

	public void DockTo(Transform itemTransform, TrackChunk chunk) {
		Vector3 dockPosition = transform.position;
		Vector3 itemPosition = itemTransform.position;
		
		// we dock item to track or ceil
		switch (dock) {
		case DockType.Track:
			itemPosition = DockToTrack(itemPosition, dockPosition, chunk);
			break;
		case DockType.Ceil:
			itemPosition = DockToCeil(itemPosition, dockPosition, chunk);
			break;
		}
		
		// The offset is in the item's local frame; e.g. (0,1,0) on an unrotated item lifts it one
		// unit.
		itemTransform.position = itemPosition + itemTransform.rotation*offset;
	}
	
	Vector3 DockToCeil(Vector3 itemPosition, Vector3 dockPosition, TrackChunk chunk) {
		TrackChunkHitInfo info = chunk.CalculateHitInfo(dockPosition);
		// When the chunk reports no hit, the item position is returned unchanged.
		if (info.chunk != null) {
			itemPosition += info.waypoint.GetCeilPosition(info.pathTangetDistance)-dockPosition;
		}
		return itemPosition;
	}

	Vector3 DockToTrack(Vector3 itemPosition, Vector3 dockPosition, TrackChunk chunk) {
		TrackChunkHitInfo info = chunk.CalculateHitInfo(dockPosition);
		if (info.chunk != null) {
			itemPosition += info.hitPoint-dockPosition;
		}
		return itemPosition;
	}
}
