/*
 * Shows the message from UILocalData and calls OnClickReturn after hideTime seconds; HideTween
 * closes the view right after starting the base hide tween.
 */
using UnityEngine;

public class DontOpenView : BaseTweenView
{
    public static DontOpenView instance;
    public float hideTime = 2f;
    public UILabel showWord;
    void Start() 
    {
        ShowTweenStart();
        showWord.text = UILocalData.showInDontGetPanel;
        Invoke("OnClickReturn", hideTime);
    }
    protected override void HideTween()
    {
        base.HideTween();
        UIManager.CloseView("DontOpenView");
    }
    protected override void HideTweenEnd()
    {
        UIManager.CloseView("DontOpenView");
    }
    public void OnClickReturn()
    {
        HideTween();
    }
}
