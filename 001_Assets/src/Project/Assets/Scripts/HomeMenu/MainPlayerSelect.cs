/*
 * Runs the menu's character-select flow as a small state machine. The first menu visit of a
 * session starts in LOOP with the sway loop running, and later visits jump straight to the stopped
 * layout. SelectPlayer moves LOOP to CHECK_ENTER. Update then polls the terrain and, once it
 * reports entry, starts the player, MainMenuGrimmy and camera movies and settles in NEAR. BackMenu
 * and SelectPlayer toggle between FAR and NEAR with camera animations.
 */
using UnityEngine;
using GameData;

public class MainPlayerSelect : MonoBehaviour {
    static public MainPlayerSelect instance;
    [DortanorInspector(label = "地形",tag="地形")]
    public LoopTerrain loopTerrain;
    [DortanorInspector(label = "角色动画",tag="动画")]
    public Animator playerMovie;
    [DortanorInspector(label = "相机动画")]
    public Animator cameraMovie;
    [DortanorInspector(label = "死神动画")]
    public Animator repaperMovie;

    [DortanorInspector(label = "角色控制",tag="控制")]
    public MovieEndHandler playerHandler;
    [DortanorInspector(label = "相机控制")]
    public MovieEndHandler cameraHandler;
    [DortanorInspector(label = "死神控制")]
    public MovieEndHandler repaperHandler;


    private MenuState menuState = MenuState.LOOP;


    void Awake()
    {
        instance = this;

        PortMgr.portUI.CloseView("MenuView");

        // The flag is cleared so only the first scene load plays the intro, and every later load
        // calls GotoStop to skip it.
        if (GameLocalData.firstMenuView)
        {
            GameLocalData.firstMenuView = false;
        }
        else 
        {
            GotoStop();
        }
    }

    private void GotoStop()
    {
        menuState = MenuState.NEAR;
        loopTerrain.GotoStop();
        playerHandler.GotoStop();
        cameraHandler.GotoStop();
        repaperHandler.GotoStop();
    }

    public void SelectPlayer()
    {
        if (menuState == MenuState.FAR)
        {
            menuState = MenuState.NEAR;
            CameraNear();
        }
		else if (menuState == MenuState.LOOP)
        {
            // SelectPlayer does nothing in CHECK_ENTER or NEAR, so repeated taps during the entry
            // are ignored.
            menuState = MenuState.CHECK_ENTER;
            MainMenuPlayerMove.instance.StopMove();
            loopTerrain.SetEnterStart();
        }
    }

    public void BackMenu()
    {
        menuState = MenuState.FAR;
        CameraFar();
    }
    private enum MenuState {LOOP, CHECK_ENTER, NEAR, FAR }
	// Update is called once per frame
	void Update () {
	    if (menuState == MenuState.CHECK_ENTER)
	    {
            if (loopTerrain.GetEnter())
            {
                menuState = MenuState.NEAR;
                MainMenuPlayer.instance.StartEnter();
                MainMenuGrimmy.instance.StartEnter();
                playerMovie.enabled = true;
                cameraMovie.enabled = true;
                repaperMovie.enabled = true;
            }
	    }
	}

    void CameraFar()
    {
        // The Animator is enabled first because an Animator left disabled, as
        // MovieEndHandler.MovieEnd does to its own, would not play.
        cameraMovie.enabled = true;
        cameraMovie.Play("Movie_Camera_Far");
    }

    void CameraNear()
    {
        cameraMovie.enabled = true;
        cameraMovie.Play("Movie_Camera_Near");
    }

    public void CameraUpgradeEnter()
    {
        cameraMovie.enabled = true;
        cameraMovie.Play("Movie_Camera_UpgradeEnter");
    }

    public void CameraUpgradeOut()
    {
        cameraMovie.enabled = true;
        cameraMovie.Play("Movie_Camera_UpgradeOut");
    }
}
