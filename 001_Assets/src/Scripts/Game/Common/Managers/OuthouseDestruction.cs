/*
 * Plays the outhouse's destruction in stages by enabling one renderer and disabling the previous
 * one: base, destroyed by player, destroyed by Grimmy, then exploded. Each stage also throws
 * pooled planks and restarts the explosion particles. Start fills the plank pool, so
 * PlankExplosion needs Start to have run first. Reset destroys the planks and empties the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class OuthouseDestruction : MonoBehaviour {
	public int maxPlanks = 30;
	public ParticleSystem[] explosionParticles;
	public GameObject explosionOrigin;
	public Rigidbody[] plankPrefabs;

	public Renderer baseOuthouse;
	public Renderer destroyedByPlayer;
	public Renderer destroyedByGrimmy;
	public Renderer exploded;

	private List<Rigidbody> plankPool = new List<Rigidbody>();
	private int poolIndex = 0;

	public void Start() {
		// Creates maxPlanks inactive planks up front, each copied from a randomly picked prefab.
		for (int i = 0; i < maxPlanks; ++i) {
			int planksIndex = Random.Range( 0, plankPrefabs.Length );
			GameObject plank = Object.Instantiate( plankPrefabs[planksIndex].gameObject ) as GameObject;
			plank.SetActive( false );
			plankPool.Add( plank.GetComponent<Rigidbody>() );
		}
		if( baseOuthouse && destroyedByPlayer && destroyedByGrimmy && exploded ) {
			baseOuthouse.enabled = true;
			destroyedByPlayer.enabled = false;
			destroyedByGrimmy.enabled = false;
			exploded.enabled = false;
		}
	}

	protected void PlankExplosion( int count, float scale, float upwardsVelocity ) {
		// Capping the count at maxPlanks means no plank is used twice in one burst. The pool is a
		// ring: with 30 planks, poolIndex 28 and a count of 5, planks 28, 29, 0, 1 and 2 are
		// launched, and the index stops at 3.
		int iCount = Mathf.Min( count, maxPlanks );
		for (int i = 0; i < iCount; ++i) {
			Rigidbody plank = plankPool[poolIndex];

			plank.gameObject.SetActive( true );
			// A random hemisphere direction is lifted by upwardsVelocity and then scaled to a
			// speed of 40.
			plank.velocity = ( MathUtils.InsideUnitHemisphere() + Vector3.up * upwardsVelocity ) * 40f;
			plank.angularVelocity = Random.insideUnitSphere * 60;
			plank.gameObject.transform.position = explosionOrigin.transform.position;
			plank.gameObject.transform.rotation = Random.rotation;
			// The size is random between zero and scale × 0.8 × the magnitude of this object's
			// scale. At unit scale that magnitude is about 1.732, so a scale of 0.5 gives sizes up
			// to about 0.69.
			plank.gameObject.transform.localScale = Vector3.one * Random.value * scale * (transform.localScale.magnitude * 0.8f);

			poolIndex = ( ( poolIndex >= maxPlanks - 1) ? 0 : poolIndex + 1 );
		}
	}

	protected void PlayFX() {
		for (int i = 0; i < explosionParticles.Length; i++) {
			ParticleSystem system = explosionParticles[i];
			Vector3 scale = system.transform.localScale;
			// The systems are detached so they stay in place as the outhouse changes. Restoring
			// the saved local scale after detaching keeps their size value, and Stop and Clear
			// make Play start over from empty.
			system.transform.parent = null;
			system.transform.localScale = scale;
			system.Stop();
			system.Clear();
			system.Play();
		}
	}

	public void DestructByPlayer() {
		PlankExplosion( 5, 0.5f, 0.5f );
		PlayFX();
		if( baseOuthouse && destroyedByPlayer ) {
			baseOuthouse.enabled = false;
			destroyedByPlayer.enabled = true;
		}
	}

	public void DestructByGrimmy() {
		PlankExplosion( 5, 0.65f, 0.4f );
		PlayFX();
		if( destroyedByPlayer && destroyedByGrimmy ) {
			destroyedByPlayer.enabled = false;
			destroyedByGrimmy.enabled = true;
		}
	}

	public void Explode() {
		PlankExplosion( 20, 1f, 0.25f );
		PlayFX();
		if( destroyedByGrimmy && exploded ) {
			destroyedByGrimmy.enabled = false;
			exploded.enabled = true;
		}
	}

	public void Reset() {
		int i;
		for (i = 0; i < explosionParticles.Length; ++i) {
			ParticleSystem system = explosionParticles[i];
			system.gameObject.SetActive( false );
			system.transform.parent = transform;
		}
		// Destroys every plank and empties the pool, so the planks must be created again before
		// the next explosion.
		for ( i = 0; i < plankPool.Count; ++i ) {
			Rigidbody rb = plankPool[i];
			Object.Destroy( rb.gameObject );
		}
		plankPool.Clear();
	}

}
