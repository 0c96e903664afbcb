/*
 * Keeps one Segment per GameObject name across calls: the first behavior with a given name runs
 * Init and stores its generator, and later behaviors with that name reuse that same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class SegmentSerializationCache {
	private static Dictionary<string, Segment> cache = new Dictionary<string, Segment>();

	public static void InitSegmentGeneratorEditor(SegmentGeneratorEditorBehavior segmentBehavior) {
		string key = segmentBehavior.gameObject.name;
		if (cache.ContainsKey(key)) {
			segmentBehavior.segmentGenerator = cache[key];
		} else {
			segmentBehavior.Init();
			cache[key] = segmentBehavior.segmentGenerator;
		}
	}
}
