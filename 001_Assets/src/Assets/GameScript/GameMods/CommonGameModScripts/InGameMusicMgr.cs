/*
 * Each frame keeps the base in-game music playing until the versus match reaches its end state,
 * and from then on stops any music that is playing. Instance points at the most recently awakened
 * manager.
 */
using UnityEngine;

public class InGameMusicMgr : MonoBehaviour 
{
    public static InGameMusicMgr Instance;
    void Awake()
    {
        Instance = this;
    }
    void Update()
    {
        if(VersusMgr.instance && VersusMgr.instance.GetState() == VersusState.end)
        {
            if(SoundManager.Instance.IsPlayingMusic())
            {
                SoundManager.Instance.StopMusic(SndIdInGame.INGAME_10_10_MUSIC_BASE);
            }
        }else
        {
            if (!SoundManager.Instance.IsPlayingMusic())
            {
                SoundManager.Instance.PlayMusic(SndIdInGame.INGAME_10_10_MUSIC_BASE);
            }
        }
    }
}
