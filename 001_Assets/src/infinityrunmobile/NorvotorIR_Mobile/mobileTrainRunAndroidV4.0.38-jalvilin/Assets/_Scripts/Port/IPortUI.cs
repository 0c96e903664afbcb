/*
 * Declares the calls the game side makes into the interface layer through PortMgr.portUI, the
 * reverse direction of IPortGame. It covers opening and closing views by name, alerts, push-guide
 * starts, the character-select panel, the opening sequence and updates of the in-game view. Like
 * the other ports it carries no behaviour. UnityEngine is imported for the Vector3 positions in
 * GameViewRepeatTip and GameViewSetAttackTarget.
 */
using UnityEngine;

/// <summary>
/// 界面一方的接口 (PortUI): 游戏通过它打开界面、刷新游戏界面 (GameView) 和开场界面、推送引导
/// </summary>
public interface IPortUI
{
    // ---------- 界面 ----------

    void OpenView(string nameStr, string fromView);

    /// <summary>
    /// Views are addressed by name string, and OpenView also receives the name of the view it was
    /// opened from.
    /// </summary>
    void CloseView(string nameStr);

    void ShowAlertTip(string message);

    /// <summary>
    /// 物品是否正在试用
    /// </summary>
    bool CheckItemIsOnTry(int itemId);

    // ---------- 推送引导 ----------

    void StartPush(int pushId);

    void StartPushAutoSelect(int lastLevelId);

    // ---------- 选人界面 ----------

    void SetClickable(bool clickable);

    int GetPanelIndex();

    int SelectViewPanel();

    // ---------- 开场 ----------

    void VersusStartViewBlackStart(bool isFront, float duration);

    void VersusStartViewTimeStart();

    void CameraVersusStartView_ShowAvatarPanel(int ind, string avatarName);

    void CameraVersusStartView_SetAvatarBarClose();

    // ---------- 游戏界面 ----------

    void GameViewSetSpeed(float speed, float speedMax, float speedScale);

    void GameViewSetRound(int round, int roundTotal);

    void GameViewSetTime(float time);

    void GameViewSetEnergy(float val, float totalVal);

    void GameViewSetCollect(LevelCollectVO[] collectList);

    void GameViewSetAvatarData(AvatarLevelViewVO[] avatarData);

    void GameViewSetAvatarLife(AvatarLifeViewVO[] lifeViewList);

    void GameViewSetRoadDirection(RoadDirectionType roadDirection);

    void GameViewSetCombo(ComboType type, int count);

    void GameViewAddScore(ScoreTipType type, int id, int score);

    void GameViewRepeatTip(ItemRepeatType repeatType, int count, Vector3 pos);

    void GameViewRemoveLife(int avatarLifeListInd, int lifeVal, bool isBig);

    void GameViewKillGhost(int ghostIconInd, int killCount, string ghostName);

    void GameViewGhostReset(int ghostIconInd, string ghostName);

    void GameViewSetAttackTarget(bool isShow, Vector3 val);

    void GameViewUpdateWeaponIcon();

    void GameViewBuyWeapon(int weaponId);

    void GameViewShowLastRound();

    void GameViewGameEnd();

    void GameViewGameEndBuyView(LevelType endType);

    /// <summary>
    /// The four skill methods share the isCD, timeVal and timeTotal parameters, so one progress
    /// display can serve them all. Only GameViewSkillAddFruit adds a LevelStarType.
    /// </summary>
    void GameViewSkillAddFruit(bool isCD, float timeVal, float timeTotal, LevelStarType starType);

    void GameViewSkillAutoSpeedUp(bool isCD, float timeVal, float timeTotal);

    void GameViewSkillStopFuel(bool isCD, float timeVal, float timeTotal);

    void GameViewSkillStopTime(bool isCD, float timeVal, float timeTotal);
}
