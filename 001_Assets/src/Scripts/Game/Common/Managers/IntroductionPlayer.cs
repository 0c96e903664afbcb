/*
 * Builds the introduction player from a dummy, keeps its body under this object, and drives the
 * body's Animator flags and the visibility of the doors, scarf, snowboard and shadow. Start hides
 * the scarf, doors, snowboard and shadow and shows the scarf-conflicting objects. Jump then swaps
 * those objects for the scarf, and Slide reveals the board and shadow. Look and Slide each set one
 * animator flag and clear the other.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroductionPlayer : MonoBehaviour {
	public GameObject door;
	public GameObject door2;
	public GameObject snowboard;
	public GameObject shadow;
	public GameObject body;
	public GameObject scarf;
	public List<GameObject> scarfConflicted;
	public OuthouseDestruction outhouse;

	public void Start() {
		PlayerDummy player = CharBuilder.Instance.BuildIntroductionPlayer();
		// The local scale is read before reparenting, because assigning a parent keeps the world
		// scale and would change the local value. Example: a body with local scale (1,1,1) ends up
		// at (0.444,0.444,0.444) under this transform.
		Vector3 newScale = player.body.transform.localScale;
		player.body.transform.parent = transform;
		player.body.transform.localPosition = Vector3.zero;
		player.body.transform.localRotation = Quaternion.identity;
		player.body.transform.localScale = Vector3.Scale( newScale, Vector3.one * 0.444f );
		scarfConflicted = player.scarfConflicted;
		scarf = player.scarf;
		body = player.body;
		snowboard = player.snowboard;
		shadow = player.shadow;

		// A copy of the dummy's snowboard is attached at the door's SnowboardOffset child before
		// the dummy's root object is destroyed.
		GameObject sb = Object.Instantiate( snowboard ) as GameObject;
		sb.transform.parent = door.transform.Find( "SnowboardOffset" );
		sb.transform.localPosition = Vector3.zero;
		sb.transform.localRotation = Quaternion.identity;
		sb.transform.localScale = Vector3.one;
		GameObject.Destroy( player.gameObject );

		for (int i = 0; i < scarfConflicted.Count; i++)
			scarfConflicted[i].gameObject.SetActive( true );

		if( door ) door.SetActive(false);
		if( scarf ) scarf.SetActive(false);
		if( door2 ) door2.SetActive(false);
		if( snowboard ) snowboard.SetActive(false);
		if( shadow ) shadow.SetActive(false);
	}

	public void ShowPlayerDestruction() {
		if( outhouse )
			outhouse.DestructByPlayer();
		PlayOuch( 1 );
		SoundManager.Instance.PlayFx <SndIdInGame>( SndIdInGame.OUTHOUSE_CRASH );
	}

	/// <summary>
	/// Objects that conflict with the scarf are switched off only when a scarf exists, and then the
	/// scarf is shown.
	/// </summary>
	public void Jump() {
		if( scarf ) {
			for (int i = 0; i < scarfConflicted.Count; i++)
				if( scarfConflicted[i] )
					scarfConflicted[i].gameObject.SetActive(false);
		}
		if( scarf ) scarf.SetActive(true);
		if( body && body.GetComponent<Animator>() )
			body.GetComponent<Animator>().SetBool( "jump", true );
	}

	public void Look() {
		if( body && body.GetComponent<Animator>() ) {
			body.GetComponent<Animator>().SetBool( "look", true );
			body.GetComponent<Animator>().SetBool( "slide", false );
		}
	}

	/// <summary>
	/// These sound hooks have empty bodies, so ShowPlayerDestruction's PlayOuch call does nothing.
	/// </summary>
	public void PlayExcited( int i ) {
	}

	public void PlayYell() {
	}

	public void PlayOuch( int i ) {
	}

	public void Slide() {
		if( body && body.GetComponent<Animator>() )
			body.GetComponent<Animator>().SetBool( "slide", true );
		if( body && body.GetComponent<Animator>() )
			body.GetComponent<Animator>().SetBool( "look", false );
		if( door ) door.SetActive(false);
		if( door2 ) door2.SetActive(false);
		if( snowboard ) snowboard.SetActive(true);
		if( shadow ) shadow.SetActive(true);
	}
}
