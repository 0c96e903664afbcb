/*
 * Binds the generic data-serializable factory base to TrackChunk, adding nothing.
 */
using UnityEngine;

public class TrackChunkFactory : DefaultDataSerializableFactory<TrackChunk> {
}
