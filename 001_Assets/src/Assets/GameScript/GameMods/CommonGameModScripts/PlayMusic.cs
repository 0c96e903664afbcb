/*
 * Starts the Intro and Loop menu tracks once, on the first Update after Start.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour {

	public SndIdMenu Intro;
    public SndIdMenu Loop;
	bool musicStarted;
	void Start () {
        musicStarted = false;
	}
	
	void Update () {
		if(!musicStarted)
		{
            SoundManager.Instance.PlayMusic((int)Intro, (int)Loop);
            musicStarted = true;
		}
	}
}
