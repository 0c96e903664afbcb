/*
 * Enforces continuity rules on track waypoints while they are edited. Update finds the enclosing
 * TrackChunk and SegmentSequence proxies. It takes this waypoint's index in the chunk's sorted
 * 'waypoints' array and the chunk's index in the sequence's 'chunks' array. Depending on where the
 * waypoint sits, it rewrites position or rotation, writing each fix to both the data and the local
 * transform. Gizmos show the waypoint's width as a magenta box and its forward direction as a
 * green box.
 */
using UnityEngine;
using System;
using GameDataEditor;

public class CustomDataSerializableWaypointBehavior : CustomDataSerializableBehavior {
	
	public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty) {
		TrackWaypoint waypoint = (TrackWaypoint) data;

		// matching parent segment sequence
		DataSerializableBehavior segmentSequenceProxy = dataBehavior.FindParentWithDataOfType(typeof(SegmentSequence));
		
		// we get the chunk proxy
		DataSerializableBehavior chunkProxy = dataBehavior.FindParentWithDataOfType(typeof(TrackChunk));
		
		// we test the proxies we found
		if (chunkProxy == null || segmentSequenceProxy == null) {
			return data;
		}
		
		DataSerializableArrayBehavior chunkWaypointsArrayBehavior = chunkProxy.GetArrayBehavior("waypoints");
		DataSerializableArrayBehavior chunksArrayBehavior = segmentSequenceProxy.GetArrayBehavior("chunks");
		
		if (chunkWaypointsArrayBehavior == null || chunksArrayBehavior == null) {
			return data;
		}
		
		// we retrieve the index of both the waypoint and the chunk
		DataSerializableProxyBehavior[] chunkProxies = chunksArrayBehavior.GetSortedProxies();
		int chunkIndex = Array.IndexOf(chunkProxies, chunkProxy);

		DataSerializableProxyBehavior[] chunkWaypointProxies = chunkWaypointsArrayBehavior.GetSortedProxies();
		int chunkWaypointIndex = Array.IndexOf(chunkWaypointProxies, dataBehavior);
		
		if (chunkIndex < 0 || chunkWaypointIndex < 0) {
			return data;
		}

		// fixing first waypoint
		if (chunkWaypointIndex == 0) {
			if (waypoint.position != Vector3.zero) {
				waypoint.position = Vector3.zero;
				dataBehavior.transform.localPosition = waypoint.position;
				dirty = true;
			}
		}

		// fixing the first waypoint of the first chunk
		if (chunkWaypointIndex == 0 && chunkIndex == 0) {
			if (waypoint.rotation != Quaternion.identity) {
				waypoint.rotation = Quaternion.identity;
				dataBehavior.transform.localRotation = waypoint.rotation;
				dirty = true;
			}
		}

		// fixing rotation of last waypoint of last chunk
		if (chunkWaypointIndex == chunkWaypointProxies.Length-1 && chunkIndex == chunkProxies.Length-1) {
			if (waypoint.rotation.eulerAngles.x != 0.0f || waypoint.rotation.eulerAngles.z != 0.0f) {
				waypoint.rotation = Quaternion.Euler(0.0f, waypoint.rotation.eulerAngles.y, 0.0f);
				dataBehavior.transform.localRotation = waypoint.rotation;
				dirty = true;
			}
		}
		
		// fixing roll on last waypoint
		if (chunkWaypointIndex == chunkWaypointProxies.Length-1 && chunkIndex < chunkProxies.Length-1) {
			if (waypoint.rotation.eulerAngles.x != 0.0f) {
				waypoint.rotation = Quaternion.Euler(0.0f, waypoint.rotation.eulerAngles.y, waypoint.rotation.eulerAngles.z);
				dataBehavior.transform.localRotation = waypoint.rotation;
				dirty = true;
			}
		}

		// fixing first waypoint of first chunks with roll from previous segment's waypoints
		if (chunkWaypointIndex == 0 && chunkIndex > 0) {
			DataSerializableBehavior previousChunkProxy = chunkProxies[chunkIndex-1];
			DataSerializableArrayBehavior previousChunkArrayBehavior = previousChunkProxy.GetArrayBehavior("waypoints");
			if (previousChunkArrayBehavior != null) {

				DataSerializableProxyBehavior[] waypointProxies = previousChunkArrayBehavior.GetSortedProxies();
				// If the previous chunk has only one waypoint, no roll is copied.
				if (waypointProxies.Length > 1) {
					DataSerializableBehavior waypointProxy = waypointProxies[waypointProxies.Length-1];
					Quaternion otherRotation = waypointProxy.transform.localRotation;

					if (waypoint.rotation.eulerAngles.y != 0.0f || waypoint.rotation.eulerAngles.x != 0.0f || waypoint.rotation.eulerAngles.z != otherRotation.eulerAngles.z) {
						waypoint.rotation = Quaternion.Euler(0.0f, 0.0f, otherRotation.eulerAngles.z);
						dataBehavior.transform.localRotation = waypoint.rotation;
						dirty = true;
					}

				}
			}
		}
		
		return dirty ? ((IDataSerializable)waypoint) : data;
	}
	
	
	public override void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		TrackWaypoint waypoint = (TrackWaypoint) data;
		
		Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
		
		// drawing estimated width
		Gizmos.color = Color.magenta;
		// The box is twice halfWidth wide; e.g. halfWidth 17 gives a 34-unit box.
		Gizmos.DrawCube (Vector3.zero, new Vector3(waypoint.halfWidth*2.0f, 1, 1));
		
		// drawing direction
		Gizmos.color = Color.green;
		Gizmos.DrawCube (new Vector3(0, 0, 1), new Vector3(0.5f, 0.5f, 1));
	}

	public override void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data) {
		OnDrawGizmos(dataBehavior, data);
	}
	
	public override bool UseTransformPosition() {
		return true;
	}

	public override bool UseTransformRotation() {
		return true;
	}
}
