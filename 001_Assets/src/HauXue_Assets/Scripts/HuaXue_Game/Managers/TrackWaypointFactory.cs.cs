/*
 * Binds the generic data-serializable factory base to TrackWaypoint, adding nothing.
 */
using UnityEngine;

public class TrackWaypointFactory : DefaultDataSerializableFactory<TrackWaypoint> {
}
