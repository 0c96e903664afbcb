/*
 * Hands out an introduction segment and, on each selection, switches the track manager to its next
 * generator so later chunks come from that one.
 */
using UnityEngine;

public class IntroductionTrackGenerator : TrackGenerator
{
    public string IntroductionSegmentID;

	Segment introductionSegment;

    public override void Awake()
    {
        base.Awake();
    }

	protected override Segment SelectSegmentGenerator()
    {
		// In the editor, before level start preferences are initialized and with an active
		// introduction set, that segment is initialized and its generator stored; otherwise the
		// stored field is returned unchanged and may be null.
		if( !LevelStartPreferences.Initialized && EditorLevelStartPreference.Instance && EditorLevelStartPreference.Instance.introductionSegment != null && EditorLevelStartPreference.Instance.activeIntroduction )
		{
			EditorLevelStartPreference.Instance.introductionSegment.Init();
			TrackManager.Instance.SwitchToTrackGenerator( TrackManager.Instance.GetNextTrackGenerator() );

			introductionSegment = EditorLevelStartPreference.Instance.introductionSegment.segmentGenerator;
			return introductionSegment;
		}
		else
		{
			TrackManager.Instance.SwitchToTrackGenerator( TrackManager.Instance.GetNextTrackGenerator() );
			return introductionSegment;
		}
	}

	public Segment GetIntroSegment()
	{
		return introductionSegment;
	}

    protected override void OnInit()
    {
        
    }
}
