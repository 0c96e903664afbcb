/// <summary>
/// Returns a new TrackPointGeneratorDefault for every type; the argument is not read.
/// </summary>
public class TrackPointGeneratorFactory {

	public static TrackPointGenerator GetGenerator(TrackPointGeneratorType type) {
		return new TrackPointGeneratorDefault();
	}
}
