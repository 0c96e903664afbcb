/*
 * Maps SegmentType values to Segment instances for deserialization: GetInstance rebuilds a segment
 * from a stored integer, GetSerializableType reads the integer back from an instance, and GetTypes
 * names only Sequence.
 */
using System.Collections.Generic;
using Dortanor.Data;

public class SegmentFactory : IDataSerializableFactory  {
	private static SegmentFactory factory = new SegmentFactory();
	public static SegmentFactory Instance {
		get {return factory;}
	}
	
	public static Segment GetGenerator(SegmentType type) {
		switch (type) {
		case SegmentType.Sequence:
			return new SegmentSequence();
		}
		// Any type without a case, None included, falls back to a plain Segment tagged None, whose
		// GetNextChunk returns null.
		return new Segment(SegmentType.None);
	}
	
	public int GetSerializableType(IDataSerializable data) {
		return (int) (data as Segment).type;
	}
	
	public IDataSerializable GetInstance(int type) {
		return GetGenerator((SegmentType)type);
	}
	
	public Dictionary<int, string> GetTypes() {
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		dictionary[(int)SegmentType.Sequence] = "Sequence";
		return dictionary;
	}	
}
