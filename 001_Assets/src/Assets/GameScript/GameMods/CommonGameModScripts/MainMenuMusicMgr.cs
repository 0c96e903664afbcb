/*
 * Restarts the menu music on any frame that finds none playing.
 */
using UnityEngine;

public class MainMenuMusicMgr : MonoBehaviour {

	void Update () {
        if (!SoundManager.Instance.IsPlayingMusic())
        {
            SoundManager.Instance.PlayMusic(SndIdMenu.MENU_M_1_10_MUSICMENU);
        }
	}
}
