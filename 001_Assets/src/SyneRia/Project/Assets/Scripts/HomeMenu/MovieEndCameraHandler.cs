/*
 * Camera version of the movie-end handler. Whether the intro finishes (MovieEnd) or is skipped
 * (GotoStop), it opens the select view and plays the chosen character's sound, and GotoStop also
 * snaps the camera to the stored end pose.
 */
using UnityEngine;
using GameData;

public class MovieEndCameraHandler : MovieEndHandler
{

    [DortanorInspector(label = "相机")]
    public Camera moveCamera;

    [DortanorInspector(label = "停止后相机位置")]
    public Vector3 stopPos = new Vector3(-6.953886f, 3.218001f, -8.015914f);

    [DortanorInspector(label = "停止后相机旋转")]
    public Vector3 stopRot = new Vector3(1.573f, 76.73f, 12f);

    [DortanorInspector(label = "停止后相机焦距")]
    public float stopField = 40.0769f;

    public override void GotoStop()
    {
        base.GotoStop();

        Transform tr = transform;
        // These are written as local values, so stopPos and stopRot are relative to the parent,
        // while stopField sets the field of view.
        tr.localPosition = stopPos;
        tr.localRotation = Quaternion.Euler(stopRot);
        moveCamera.fieldOfView = stopField;
        PortMgr.portUI.OpenView("SelectView", "MenuView");
        MainMenuPlayer.instance.SetSound();
    }


    protected override void MovieEnd()
    {
        base.MovieEnd();
        PortMgr.portUI.OpenView("SelectView", "MenuView");
        MainMenuPlayer.instance.SetSound();
    }

    private void FarEnd()
    {
        PortMgr.portUI.OpenView("MenuView", "SelectView");
    }

    private void NearEnd()
    {
        PortMgr.portUI.OpenView("SelectView", "MenuView");

    }
}
