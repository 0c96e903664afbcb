/*
 * Pause menu shown during a level. Start disables the game's pause button, shows the auto-turn
 * marker when the stored road rotation index is 1 and tells the SDK the game paused. clickType
 * lets only one continue or home action run: continue opens PauseResetView for the countdown, and
 * home asks for confirmation, resetting clickType if declined. Push ids come in through
 * CallPushSetButtonEvent and SetIsPush and are started when the matching button is pressed or once
 * ShowLast marks the panel as shown.
 */
using Howin;
using UnityEngine;

public class PauseView : BaseTweenView
{
    public static PauseView instance;
    /// <summary>
    /// None means idle; Menu and Game block further clicks until ShowLast or the home-decline
    /// handler sets it back to None.
    /// </summary>
    private PauseViewClick clickType = PauseViewClick.None;
    public GameObject onContinueOBJ;
    private bool isPanelShowEnd = false;
    private bool isPush = false;
    private int pushId = 0;
    private int returnGamePushId = 0;
    private int autoRotateId = 0;
    public UISprite buttonOnRoadRotationClickSprite;
    public GameObject buttonOnRoadRotationObj;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        GameView.instance.PauseButtonDisable();
        if (this.GetRoadRotation())
        {
            this.buttonOnRoadRotationClickSprite.gameObject.SetActive(true);
        }
        else
        {
            this.buttonOnRoadRotationClickSprite.gameObject.SetActive(false);
        }
        this.SetSDKPause();
    }

    protected override void OnBack()
    {
        this.OnClickContinue();
    }

    public void OnClickContinue()
    {
        if (this.clickType != PauseViewClick.None)
            return;

        if (this.returnGamePushId != 0)
        {
            PushManager.StartPush(this.returnGamePushId);
        }
        this.clickType = PauseViewClick.Game;
        // PauseResetView has to be open before ShowTime is called on its instance.
        UIManager.OpenView(PauseResetView.sv, "PauseView");
        PauseResetView.instance.ShowTime();
        GameView.instance.pausePushBln = false;
        UIManager.CloseView("PauseView");
    }

    public void OnClickHome()
    {
        if (this.clickType != PauseViewClick.None)
            return;
        this.clickType = PauseViewClick.Menu;
        SecondSure.instance.OpenSecondView(new SecondSure.SureButtonHandle(this.OnClickHomeHanderYes), new SecondSure.CancelButtonHandle(this.OnClickHomeHanderNo), 2, "是否确定返回主菜单？", "提  示");
        // The pause panel is hidden rather than closed while the dialog is up, so
        // OnClickHomeHanderNo can show it again.
        this.gameObject.SetActive(false);
        if (TalkPanel.instance != null)
            TalkPanel.instance.gameObject.SetActive(false);
    }

    private void OnClickHomeHanderYes()
    {
        PortMgr.portGame.PauseManager_SetPause(false);
        UIManager.CloseView("GameView");
        Loader.GotoMenu();
        UIManager.CloseView("PauseView");
    }

    private void OnClickHomeHanderNo()
    {
        this.clickType = PauseViewClick.None;
        this.gameObject.SetActive(true);
        if (TalkPanel.instance != null)
            TalkPanel.instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets both effects and music volume to 0.
    /// </summary>
    public void OnClickSoundOpen()
    {
        PortMgr.portSound.SetFxVolume(0.0f);
        PortMgr.portSound.SetMusicVolume(0.0f);
    }

    /// <summary>
    /// Sets both volumes back to full.
    /// </summary>
    public void OnClickSoundClose()
    {
        PortMgr.portSound.SetFxVolume(1f);
        PortMgr.portSound.SetMusicVolume(1f);
    }

    public void OnClickInputGravity()
    {
    }

    public void OnClickInputScene()
    {
    }

    private void SetRoadRotationFree()
    {
        DataItemCenter.SetRoadRotationSpeedIndex(0);
        PortMgr.portGame.CharhelperFlagsRoadRotation();
        this.buttonOnRoadRotationClickSprite.gameObject.SetActive(false);
    }

    private void SetRoadRotationAuto()
    {
        DataItemCenter.SetRoadRotationSpeedIndex(1);
        PortMgr.portGame.CharhelperFlagsRoadRotation();
        this.buttonOnRoadRotationClickSprite.gameObject.SetActive(true);
    }

    private bool GetRoadRotation()
    {
        return DataItemCenter.GetRoadRotationSpeedIndex() == 1;
    }

    /// <summary>
    /// Called with the current state, so it toggles: index 1 switches to 0 and hides the marker,
    /// index 0 switches to 1 and shows it.
    /// </summary>
    private void SetRoadRotation(bool bln)
    {
        if (bln)
        {
            this.SetRoadRotationFree();
        }
        else
        {
            this.SetRoadRotationAuto();
        }
    }

    public void OnClickCheckAutoRotation()
    {
        if (this.clickType != PauseViewClick.None)
            return;
        if (this.autoRotateId != 0)
        {
            PushManager.StartPush(this.autoRotateId);
        }
        this.SetRoadRotation(this.GetRoadRotation());
    }

    /// <summary>
    /// Called once the panel has finished showing; starts a pending push and lets later SetIsPush
    /// calls push at once.
    /// </summary>
    public void ShowLast()
    {
        this.clickType = PauseViewClick.None;
        if (this.isPush)
        {
            PushManager.StartPush(this.pushId);
        }
        this.isPanelShowEnd = true;
    }

    /// <summary>
    /// Before ShowLast this only stores the id; afterwards it starts the push immediately whatever
    /// _isPush is.
    /// </summary>
    public void SetIsPush(int _pushId, bool _isPush = true)
    {
        this.pushId = _pushId;
        this.isPush = _isPush;
        if (this.isPanelShowEnd)
        {
            PushManager.StartPush(this.pushId);
        }
    }

    /// <summary>
    /// Binds a push id to the continue or auto-turn button by its label text; other labels are
    /// ignored.
    /// </summary>
    public void CallPushSetButtonEvent(string _event, int _pushId)
    {
        string str = _event;
        if (str != null)
        {
            if (str == "返回游戏")
            {
                this.returnGamePushId = _pushId;
            }
            else if (str == "自动转弯")
            {
                this.autoRotateId = _pushId;
            }
        }
    }

    /// <summary>
    /// Shows or hides the continue or auto-turn button by the same label text; other names are
    /// ignored.
    /// </summary>
    public void CallPushSetButtonActive(string _buttonName, bool isShow)
    {
        string str = _buttonName;
        if (str != null)
        {
            if (str == "返回游戏")
            {
                this.onContinueOBJ.SetActive(isShow);
            }
            else if (str == "自动转弯")
            {
                this.buttonOnRoadRotationObj.SetActive(isShow);
            }
        }
    }

    private void SetSDKPause()
    {
        object[] args = new object[] { "SetSDKPause" };
        DortanorLog.Log(args);
        SDKManager.instance.sdkInstance.OnGamePause();
    }

    private enum PauseViewClick
    {
        None,
        Menu,
        Game
    }
}
