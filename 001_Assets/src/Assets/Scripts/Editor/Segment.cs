/*
 * Base track segment: stores a type, probability, id and road index, seeds its own random
 * generator in Init and then calls OnInit, and leaves chunk production to subclasses.
 */
using Dortanor.Data;

public class Segment : IDataSerializable {
	public SegmentType type;
	public float probability;
	public string id;	
	public int roadInd;

	protected DortanorRandom rnd = new DortanorRandom();

	public Segment(SegmentType type) {
		this.type = type;
	}

	public void Init(int randomSeed) {
		rnd.Init(randomSeed);
		OnInit();
	}

	protected virtual void OnInit() {
	}

	public virtual bool HasNextChunk() {
		return true;
	}

	public virtual TrackChunk GetNextChunk() {
		return null;
	}

	public virtual void Serialize(DataSerializer dataSerializer)
	{
	}
}
