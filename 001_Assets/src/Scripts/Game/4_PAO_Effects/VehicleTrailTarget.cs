/*
 * Vehicle variant that claims its pool block at Start and replaces the base Update, so it skips
 * the pause and distance checks. It extends the trail only while the player grinds or is in one of
 * the listed states, oriented by the floor normal below.
 */
using UnityEngine;

public class VehicleTrailTarget : SnowTrailTarget {

	public bool forwardOffset = true;
	public ActionCode[] states;
	Vector3 initialOffset;

	public override void Start() {
		base.Start();
		pool.addNode(this, maxTrailSize);
		initialOffset = transform.localPosition;
	}
	public override void Update() {
		if (!player)
			return;

		if (forwardOffset)
			transform.position = transform.parent.position + initialOffset + player.trans.forward * 0.1f;

		bool grinding = (player.avatarStateMachine.GetCurrentState() == ActionCode.ACT_GRINDING);

		for (int i=0; i<states.Length; i++) {
			grinding |= (player.avatarStateMachine.GetCurrentState() == states[i]);
		}
		if (grinding) {
			UpdateTrailSegments(player.physics.lastChunkBelowHitInfo.hitNormal*-1);
		}
	}
}
