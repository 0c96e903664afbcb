/*
 * Base for edits to a chunk's waypoints: the public Modify passes the chunk's
 * interpolatedWaypoints to the virtual overload, which does nothing here.
 */
using Dortanor.Data;

public class WaypointModifier : IDataSerializable {
	public WaypointModifierType type = WaypointModifierType.None;

	public WaypointModifier(WaypointModifierType type) {
		this.type = type;
	}

	public void Modify(TrackChunk chunk) {
		Modify(chunk, chunk.interpolatedWaypoints);
	}

	protected virtual void Modify(TrackChunk chunk, TrackWaypoint[] waypoints) {
	}	

	public virtual void Serialize(DataSerializer dataSerializer)
	{
	}
}
