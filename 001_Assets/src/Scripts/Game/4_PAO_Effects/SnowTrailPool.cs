/*
 * Keeps one shared list of inactive trail-segment objects and gives each registered
 * SnowTrailTarget a contiguous block of it, which the target cycles through as a ring buffer. A
 * new block starts right after the highest block end and grows the list when needed. Removing a
 * target hands its Node and offset to the target that owns the last block. The singleton is set in
 * Awake or found on first access to Instance, and initialize must run before any node call because
 * it creates nodeMap and the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnowTrailPool : MonoBehaviour {
	
	static SnowTrailPool instance;
	
	public int trailPoolSize = 50;

	public static SnowTrailPool Instance {
		get {
			// If Instance is read before Awake, initialization happens here, and Awake then skips
			// it because instance is already set.
			if (instance == null) {
				instance = FindObjectOfType(typeof(SnowTrailPool)) as SnowTrailPool;
				instance.initialize();
			}
			return instance;
		}
	}

	public GameObject trailSegmentPrefab;

	float meshLength = 1;

	List<GameObject> trailPool;

	class Node {
		public SnowTrailTarget target = null;
		public int index = 0;
		public int size = 0;
		public int poolOffset = 0;
	}

	Dictionary<SnowTrailTarget, Node> nodeMap;

	void Awake() {

		if (QualityManager.GetQuality() == Quality.LOW) {
			trailPoolSize = 0;
		}

		if (instance == null) {
			instance = this;

			initialize();
		}
	}
	/// <summary>
	/// Returns the first slot after the highest block end and never reuses gaps below it; e.g.
	/// blocks ending at 5 and 10, a pool of 10 and a request of 5 grow the pool by 5 and return 10.
	/// </summary>
	int getEmptyBlockIndex(int size) {
		int i = 0;
		foreach (Node n in nodeMap.Values) {
			if (i < n.poolOffset + n.size) {
				i = n.poolOffset + n.size;
			}
		}

		if (i + size > trailPoolSize) {
			expandPool(i+size-trailPoolSize);
		}

		return i;
	}
	Node getLastNode() {
		int i = 0;
		Node node = null;
		foreach (Node n in nodeMap.Values) {
			if (i < n.poolOffset + n.size) {
				i = n.poolOffset + n.size;
				node = n;
			}
		}
		return node;
	}
	void disableNodeElements(Node n) {
		for (int i=n.poolOffset; i<n.poolOffset+n.size; i++) {
			trailPool[i].SetActive(false);
		}
	}
	void copySegments(Node fromNode, Node toNode) {
		if (fromNode.size != toNode.size)
			return;

		for (int i=0; i<fromNode.size; i++) {
			GameObject tmp = trailPool[toNode.poolOffset+i];
			trailPool[toNode.poolOffset+i] = trailPool[fromNode.poolOffset+i];
			trailPool[fromNode.poolOffset+i] = tmp;
		}
	}
	public void addNode(SnowTrailTarget target, int size) {

		if (QualityManager.GetQuality() == Quality.LOW) { 
			return; // don't support this feature in LOW.
		}

		if (nodeMap.ContainsKey(target))
			return;
		
		Node node = new Node();
		node.target = target;
		node.size = size;
		node.index = 0;
		node.poolOffset = getEmptyBlockIndex(node.size);
		
		nodeMap.Add(target, node);
	}
	public void removeNode(SnowTrailTarget target) {

		if (!nodeMap.ContainsKey(target))
			return;
		
		Node last = getLastNode();
		Node node = nodeMap[target];
		
		nodeMap.Remove(target);
		
		// Otherwise the last block's objects are hidden, the last target is re-pointed at the
		// removed Node and its offset, and the objects are swapped into that range when both sizes
		// match.
		if (last == null || last == node) {
			disableNodeElements(node);
		} else {
			disableNodeElements(last);
			
			node.target = last.target;
			nodeMap[last.target] = node;
			
			copySegments(last, node);
		}
	}
	void initialize(){
		nodeMap = new Dictionary<SnowTrailTarget, Node>();
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		
		MeshFilter mf = trailSegmentPrefab.GetComponent<MeshFilter>();
		// Gives the z length of one placed segment; e.g. a mesh 2 units deep at scale 0.5 gives 1.
		meshLength = mf.sharedMesh.bounds.size.z * trailSegmentPrefab.transform.localScale.z;
		initializePool();
	}
	void OnDestroy() {
		instance = null;
	}
	void expandPool(int length) {
		trailPoolSize += length;
		for (int i=0; i<length; i++) {
			GameObject trailSegment = (GameObject)Instantiate(trailSegmentPrefab);
			trailSegment.SetActive(false);
			trailPool.Add(trailSegment);
		}
	}
	void initializePool() {
		trailPool = new List<GameObject>();
		for (int i=0; i<trailPoolSize; i++) {
			GameObject trailSegment = (GameObject)Instantiate(trailSegmentPrefab);
			trailSegment.transform.parent = transform;
			trailSegment.SetActive(false);
			trailPool.Add(trailSegment);
		}
	}
	public GameObject getTrailSegment (SnowTrailTarget target, int indexOffset) {
		Node node = nodeMap[target];
		
		// Counts indexOffset slots past the next slot to be written, wrapping within the block;
		// with size 5 and index 3, offsets 1 and 2 give block slots 4 and 0.
		GameObject next = trailPool[node.poolOffset+(node.index+indexOffset)%node.size];
		next.SetActive(true);
		return next;
	}
	public GameObject getNextSegment(SnowTrailTarget target) {
		// A missing target is only logged; the indexer below then throws KeyNotFoundException, and
		// a zero-size block would make the modulo throw.
		if (!nodeMap.ContainsKey(target)) {
			Debug.Log("Trying to get nonexistant key from snow trail map");
		}
		
		Node node = nodeMap[target];
		
		GameObject next = trailPool[node.poolOffset+node.index];
		next.SetActive(true);
		node.index = (node.index+1)%node.size;
		return next;
	}
	public float getMeshLength() {
		return meshLength;
	}
}
