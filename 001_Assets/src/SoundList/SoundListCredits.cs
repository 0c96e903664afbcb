/// <summary>
/// Registers three credits sounds under ids 0, 1 and 2: two SND_MUSIC tracks, with only the second
/// flagged true, and one SND_FX click.
/// </summary>
public class SoundListCredits : SoundList
{
    protected override void InitSoundList()
    {
        AddSoundProp(0, "SuperFallingFred Intro Credits", 1, false, SndType.SND_MUSIC, 35, 0, 5, 100);
        AddSoundProp(1, "SuperFallingFred Loop Credits", 1, true, SndType.SND_MUSIC, 35, 0, 5, 100);
        AddSoundProp(2, "Click", 1, false, SndType.SND_FX, 100, 0, 5, 100);
    }
}
