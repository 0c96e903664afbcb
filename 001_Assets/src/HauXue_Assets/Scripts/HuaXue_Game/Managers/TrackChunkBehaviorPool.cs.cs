/*
 * Keeps inactive TrackChunkBehavior objects in a first-in, first-out queue. GetInstance
 * reactivates the longest-waiting one or makes a new child object on layer 11 with the component.
 * ReturnInstance clears and deactivates a behavior before queuing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackChunkBehaviorPool : MonoBehaviour {
	
	Queue<TrackChunkBehavior> pool = new Queue<TrackChunkBehavior>();
	
	static private TrackChunkBehaviorPool instance;

	void Awake () {
		if (instance == null) {
			instance = this;
			Initialize();
		}
	}
	
	private void Initialize () {
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
	
	private void OnDestroy () {
		instance = null;
	}
	
	static public TrackChunkBehaviorPool Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(TrackChunkBehaviorPool)) as TrackChunkBehaviorPool;
				instance.Initialize();
			}
			return instance;
		}
	}
	
	public TrackChunkBehavior GetInstance () {
		TrackChunkBehavior chunkBehavior;
		if (pool.Count > 0) {
		    chunkBehavior = pool.Dequeue();
			chunkBehavior.gameObject.SetActive(true);
		}
		else {
			GameObject go = new GameObject();
			go.transform.parent = transform;
			go.layer = 11;
			chunkBehavior = go.AddComponent<TrackChunkBehavior>();
		}
		return chunkBehavior;
	}
	
	public void ReturnInstance (TrackChunkBehavior behavior) {
		// Clearing before deactivation releases the chunk's items and extra objects before it
		// waits in the queue.
		behavior.Clear();
		behavior.gameObject.SetActive(false);
		pool.Enqueue(behavior);
	}
}
