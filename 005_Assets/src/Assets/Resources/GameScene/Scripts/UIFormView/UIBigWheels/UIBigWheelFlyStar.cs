/*
 * Flies a star object to a target with iTween and scales it on the way, then plays a sound and
 * destroys the object; SetParams must be called before the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class UIBigWheelFlyStar : BaseTweenView  {


    float delay = 0;

    Vector3 targetposition;

    float movetime;

    iTween.EaseType moveType;

    Vector3 changescale;

    public void SetParams(Vector3 postion,iTween.EaseType type,float time,float delay,Vector3 Scale)
    {
        targetposition = postion;
        moveType = type;
        movetime = time;
        this.delay = delay;
        changescale = Scale;
       
    }

    void OnEnable()
    {
        Hashtable args = new Hashtable();
        args.Add("easeType", moveType);
        args.Add("time", movetime);
        args.Add("delay", delay);
        args.Add("oncomplete", "AnimationEnd");
        args.Add("position", targetposition);


        iTween.MoveTo(gameObject, args);
        // The scale tween takes neither delay nor easeType, so it starts at once.
        iTween.ScaleTo(gameObject, changescale, movetime);

    }

    /// <summary>
    /// iTween calls this through the oncomplete name; it plays the menu sound when a SelectView or
    /// LevelView instance exists.
    /// </summary>
    void AnimationEnd()
    {
        //播放音效
        if(SelectView.instance!=null || LevelView.instance!=null)
            PortMgr.portSound.PlayFx(SndIdMenu.GOLDFLYSOUND);
        else
            PortMgr.portSound.PlayFx(SndIdInGame.GOLDFLYSOUND);

        Destroy(gameObject);
    }
}
