/*
 * Plays its AudioSource on the second Update after each enable. OnEnable sets the countdown to 2;
 * Update takes it to 1, then 0, plays, and parks it at -1.
 */
using UnityEngine;

public class InGameAudioSource : SMAudioSource
{
    public SndIdInGame SndId;

    private int playSoundDelay = 2;

	void Awake ()
	{
	
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        playSoundDelay = 2;
    }

    protected override void Update()  
    {
        base.Update();
        if(playSoundDelay >= 0)
        {
            playSoundDelay--;
            if(playSoundDelay == 0)
            {
                audio.Play();
                playSoundDelay = -1;
            }
        }
    }

    protected override int getSndIdInt()
    {
        return (int)SndId;
    }
}
