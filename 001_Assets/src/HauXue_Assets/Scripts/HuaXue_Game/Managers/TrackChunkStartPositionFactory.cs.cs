/*
 * Binds the generic data-serializable factory base to TrackChunkStartPosition, adding nothing.
 */
using UnityEngine;

public class TrackChunkStartPositionFactory : DefaultDataSerializableFactory<TrackChunkStartPosition> {
	
}
