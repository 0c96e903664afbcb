/*
 * Drives the reaper's Animator "ready" flag and the Grimmy stage of the outhouse destruction. The
 * explosion sound plays even when no outhouse is assigned, while the ready flag is cleared only
 * when an outhouse is assigned.
 */
using UnityEngine;

public class IntroductionGrimmy : MonoBehaviour {
	public OuthouseDestruction outhouse;
	public GameObject reaper;

	public void ReadyToStrike() {
		if( reaper && reaper.GetComponent<Animator>() )
			reaper.GetComponent<Animator>().SetBool( "ready", true );
	}

	public void ShowGrimmyDestruction() {
		if( outhouse ) {
			outhouse.DestructByGrimmy();
			if( reaper && reaper.GetComponent<Animator>() )
				reaper.GetComponent<Animator>().SetBool( "ready", false );
		}
		SoundManager.Instance.PlayFx <SndIdInGame>( SndIdInGame.OUTHOUSE_EXPLOSION );
	}
}
