/*
 * Shows which racer the opening camera move is introducing. The bar starts hidden, and
 * ShowAvatarPanel reveals it with exactly one panel active and that panel's label set. Skipping
 * tells the game to skip first and then closes the view.
 */
using UnityEngine;

//--------------------------------------//
// 对战开场镜头界面: 开场运镜 (CameraVersusStartMovie) 时打开, 按镜头表在介绍条的第 ind 个位置显示角色名字,
// 介绍完关闭介绍条; 跳过按钮跳过运镜; 运镜结束时关闭界面。游戏经 PortMgr.portUI.CameraVersusStartView_XXX 调用
//--------------------------------------//
public class CameraVersusStartView : BaseTweenView
{
    public static CameraVersusStartView instance;

    public GameObject avatarBar;                //角色介绍条
    public GameObject[] avatarPanelList;        //介绍条上各位置的角色面板
    public UILabel[] avatarNameList;            //各面板上的角色名字

    void Awake()
    {
        instance = this;
        SetAvatarBarClose();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    //在第 ind 个面板上显示角色名字, 其他面板隐藏
    public void ShowAvatarPanel(int ind, string avatarName)
    {
        avatarBar.SetActive(true);
        for (int i = 0; i < avatarPanelList.Length; i++)
        {
            // Only the panel at ind stays active, and ind must be a valid index into both arrays:
            // an out-of-range value hides every panel here and then throws on avatarNameList.
            avatarPanelList[i].SetActive(i == ind);
        }
        avatarNameList[ind].text = avatarName;
    }

    //关闭角色介绍条
    public void SetAvatarBarClose()
    {
        avatarBar.SetActive(false);
    }

    //跳过按钮: 跳过开场运镜, 关闭界面
    public void OnClickSkip()
    {
        // The view is closed by the name UIManager registered it under, right after the game is
        // told to skip.
        PortMgr.portGame.CameraVersusStartSetSkip();
        UIManager.CloseView("CameraVersusStartView");
    }
}
