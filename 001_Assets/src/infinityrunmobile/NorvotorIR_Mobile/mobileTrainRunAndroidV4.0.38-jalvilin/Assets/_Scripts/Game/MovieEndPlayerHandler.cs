/*
 * Ends the menu movie for the player model. When the movie finishes, it stops the menu player's
 * movie. Then, timeGap seconds later in Update, it plays the down action once and disables itself.
 * GotoStop jumps straight to that end state, and SetAgain arms the delay again.
 */
using Cinemachine;
using UnityEngine;

public class MovieEndPlayerHandler : MovieEndHandler
{
    [DortanorInspector(label = "停止后角色位置", tag = "角色")]
    public Vector3 playerStopPos = new Vector3(7, 1.213622f, -6.949387f);
    [DortanorInspector(label = "停止后角色旋转")]
    public Vector3 playerStopRot = new Vector3(12.3503f, 0);

    [DortanorInspector(label = "停止后滑板位置", tag = "滑板")]
    public Vector3 snowboardStopPos = new Vector3(0.3714524f, 0.8223118f, -0.8784395f);
    [DortanorInspector(label = "停止后滑板旋转")]
    public Vector3 snowboardStopRot = new Vector3(-79.02548f, 118.6458f, 132.4628f);
    [DortanorInspector(label = "停止后滑板缩放")]
    public Vector3 snowboardStopScale = new Vector3(1, 1, 1);

    [DortanorInspector(label = "下落时间间隔")]
    public float timeGap = 0.8f;
    /// <summary>
    /// Time.time at which PlayeDown fires. It is 0 until MovieEnd or SetAgain sets it, so Update
    /// does nothing before then.
    /// </summary>
    private float timeTotal;

    public void SetAgain() {
        timeTotal = Time.time + timeGap;
        this.enabled = true;
    }

    protected override void MovieEnd() {
        base.MovieEnd();
        MainMenuPlayer.instance.MovieStop();
        timeTotal = Time.time + timeGap;
    }

    void Update()
    {
        // Example: timeGap 0.8 and MovieEnd at Time.time 10 fire on the first frame after 10.8.
        // Disabling the component stops Update, so the action fires once. Re-enabling without
        // SetAgain would fire at once, because timeTotal is already in the past.
        if (timeTotal > 0 && timeTotal < Time.time)
        {
            MainMenuPlayer.instance.PlayeDown();
            this.enabled = false;
        }
    }

    public override void GotoStop()
    {
        base.GotoStop();
        MainMenuPlayerMove.instance.StopMove();

        // Snaps this object and MainMenuPlayer's snowboard to the stored local stop poses, with
        // rotations given as Euler angles.
        Transform tran = this.transform;
        tran.localPosition = playerStopPos;
        tran.localRotation = Quaternion.Euler(playerStopRot);


        MainMenuPlayer.instance.MovieStop();
        MainMenuPlayer.instance.PlayeDown();
        Transform snowboard = MainMenuPlayer.instance.snowboard;
        snowboard.localPosition = snowboardStopPos;
        snowboard.localRotation = Quaternion.Euler(snowboardStopRot);
        snowboard.localScale = snowboardStopScale;
        MainMenuPlayer.instance.GotoStop();
        // Disabled so Update cannot run PlayeDown a second time after the immediate call above.
        this.enabled = false;
    }
}
