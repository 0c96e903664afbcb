/*
 * Relays calls from the game side to whichever UI objects are open. Awake registers the component
 * as PortMgr.portUI, so the game reaches the UI only through that static slot. Most methods first
 * test a view's static instance, using Unity's object truth test, and drop the call when that view
 * is closed. Others go straight to UIManager, PushManager, TrySystem, BackBomUIInterface or static
 * fields, so they act whichever view is open. No state is kept here beyond that one registration.
 */
using UnityEngine;

/// <summary>
/// 界面一方的接口实现, 场景中的界面对象 Awake 时交给 PortMgr:
/// 游戏的调用转给打开着的界面 (GameView, VersusStartView, CameraVersusStartView, 选人界面), UIManager 和推送
/// </summary>
public class PortUI : MonoBehaviour, IPortUI
{
    void Awake()
    {
        // Until this Awake runs, PortMgr.portUI does not point at this component, so calls from
        // the game side do not reach it.
        PortMgr.portUI = this;
    }

    public void OpenView(string nameStr, string fromView)
    {
        UIManager.OpenView(nameStr, fromView);
    }

    public void CloseView(string nameStr)
    {
        UIManager.CloseView(nameStr);
    }

    public void ShowAlertTip(string message)
    {
        UIManager.ShowAlert(message);
    }

    public bool CheckItemIsOnTry(int itemId)
    {
        // This is true only while a trial is still running and its item is this one. For example,
        // if item 7 is on trial and itemId is 7, it is true; if itemId is 8, or the trial has
        // ended, it is false.
        return TrySystem.instance.ContinueTry() && TrySystem.instance.GetTryItem() == itemId;
    }

    public void StartPush(int pushId)
    {
        PushManager.StartPush(pushId);
    }

    public void StartPushAutoSelect(int lastLevelId)
    {
        PushManager.StartPushAutoSelect(lastLevelId);
    }

    public void SetClickable(bool clickable)
    {
        // The flag is static, so it is set even when no SelectView is open.
        SelectView.isChangeClickable = clickable;
    }

    //选人界面当前的页签 (1 角色, 2 滑板, 3 武器)
    public int GetPanelIndex()
    {
        // If no SelectView is open, this returns the tab last saved in UILocalData instead.
        return SelectView.instance ? SelectView.instance.panelIndex : UILocalData.lastSelectPanel;
    }

    //选人界面前面的面板: 2 商店, 1 选人界面本身
    public int SelectViewPanel()
    {
        // Any live ShopView counts, whether or not SelectView itself is open.
        return ShopView.instance ? 2 : 1;
    }

    public void VersusStartViewBlackStart(bool isFront, float duration)
    {
        if (VersusStartView.instance) VersusStartView.instance.ShowBlack(isFront, duration);
    }

    public void VersusStartViewTimeStart()
    {
        //目标提示结束后它自己开始倒计时
        if (VersusStartView.instance) VersusStartView.instance.ShowLevelTip();
        //开场镜头之后的推送 (新手关的教学): 正在推进的最新一关算首次
        int levelId = GameDataManager.getVali(G_DataType.LEVEL, false);
        // This is the next level after the highest one passed. For example, if 4 levels are passed
        // and levelId is 5, it counts as the newest level; if levelId is 3, it counts as a replay.
        // The push starts even when no VersusStartView is open.
        PushManager.StartPush(levelId, DataPushGameSite.游戏相机后,
            levelId == DataItemCenter.GetItemCount(DataItemID.level_Max) + 1 ? DataPushPlayTimesType.最新进度关卡 : DataPushPlayTimesType.历史经典关卡);
    }

    public void CameraVersusStartView_ShowAvatarPanel(int ind, string avatarName)
    {
        if (CameraVersusStartView.instance) CameraVersusStartView.instance.ShowAvatarPanel(ind, avatarName);
    }

    public void CameraVersusStartView_SetAvatarBarClose()
    {
        if (CameraVersusStartView.instance) CameraVersusStartView.instance.SetAvatarBarClose();
    }

    public void GameViewSetSpeed(float speed, float speedMax, float speedScale)
    {
        // A closed or destroyed GameView makes this update a no-op; it is not queued. The same
        // applies to every later method here that tests GameView.instance.
        if (GameView.instance) GameView.instance.SetSpeed(speed, speedMax, speedScale);
    }

    public void GameViewSetRound(int round, int roundTotal)
    {
        if (GameView.instance) GameView.instance.SetRound(round, roundTotal);
    }

    public void GameViewSetTime(float time)
    {
        if (GameView.instance) GameView.instance.SetTime(time);
    }

    public void GameViewSetEnergy(float val, float totalVal)
    {
        if (GameView.instance) GameView.instance.SetEnergy(val, totalVal);
    }

    public void GameViewSetCollect(LevelCollectVO[] collectList)
    {
        if (GameView.instance) GameView.instance.SetCollect(collectList);
    }

    public void GameViewSetAvatarData(AvatarLevelViewVO[] avatarData)
    {
        if (GameView.instance) GameView.instance.SetAvatarData(avatarData);
    }

    public void GameViewSetAvatarLife(AvatarLifeViewVO[] lifeViewList)
    {
        if (GameView.instance) GameView.instance.SetAvatarLife(lifeViewList);
    }

    public void GameViewSetRoadDirection(RoadDirectionType roadDirection)
    {
        if (GameView.instance) GameView.instance.SetRoadDirection(roadDirection);
    }

    public void GameViewSetCombo(ComboType type, int count)
    {
        if (GameView.instance) GameView.instance.SetCombo(type, count);
    }

    public void GameViewAddScore(ScoreTipType type, int id, int score)
    {
        if (GameView.instance) GameView.instance.AddScore(type, id, score);
    }

    public void GameViewRepeatTip(ItemRepeatType repeatType, int count, Vector3 pos)
    {
        if (GameView.instance) GameView.instance.RepeatTip(repeatType, count, pos);
    }

    public void GameViewRemoveLife(int avatarLifeListInd, int lifeVal, bool isBig)
    {
        if (GameView.instance) GameView.instance.RemoveLife(avatarLifeListInd, lifeVal, isBig);
    }

    public void GameViewKillGhost(int ghostIconInd, int killCount, string ghostName)
    {
        if (GameView.instance) GameView.instance.KillGhost(ghostIconInd, killCount, ghostName);
    }

    public void GameViewGhostReset(int ghostIconInd, string ghostName)
    {
        if (GameView.instance) GameView.instance.GhostReset(ghostIconInd, ghostName);
    }

    public void GameViewSetAttackTarget(bool isShow, Vector3 val)
    {
        if (GameView.instance) GameView.instance.SetAttackTarget(isShow, val);
    }

    public void GameViewUpdateWeaponIcon()
    {
        if (GameView.instance) GameView.instance.UpdateWeaponIcon();
    }

    //游戏中购买武器界面
    public void GameViewBuyWeapon(int weaponId)
    {
        // This opens whether or not GameView is open. The weapon is set only if OpenView returned
        // an object.
        GameObject view = UIManager.OpenView("GameBuyWeapon", GameView.GameViewName);
        if (view) view.GetComponent<GameBuyWeaponView>().SetBuyWeapon(weaponId);
    }

    public void GameViewShowLastRound()
    {
        if (GameView.instance) GameView.instance.ShowLastRound();
    }

    //本局结束: 游戏界面不再响应暂停
    public void GameViewGameEnd()
    {
        if (GameView.instance) GameView.instance.gameEnd = true;
    }

    //能量/时间不足时的购买界面
    public void GameViewGameEndBuyView(LevelType endType)
    {
        // There is no GameView check, so the panel opens through BackBomUIInterface even after the
        // game view is gone.
        BackBomUIInterface.instance.ShowEnergyShortPanel(endType);
    }

    public void GameViewSkillAddFruit(bool isCD, float timeVal, float timeTotal, LevelStarType starType)
    {
        if (GameView.instance) GameView.instance.SkillAddFruit(isCD, timeVal, timeTotal, starType);
    }

    public void GameViewSkillAutoSpeedUp(bool isCD, float timeVal, float timeTotal)
    {
        if (GameView.instance) GameView.instance.SkillAutoSpeedUp(isCD, timeVal, timeTotal);
    }

    public void GameViewSkillStopFuel(bool isCD, float timeVal, float timeTotal)
    {
        if (GameView.instance) GameView.instance.SkillStopFuel(isCD, timeVal, timeTotal);
    }

    public void GameViewSkillStopTime(bool isCD, float timeVal, float timeTotal)
    {
        if (GameView.instance) GameView.instance.SkillStopTime(isCD, timeVal, timeTotal);
    }
}
