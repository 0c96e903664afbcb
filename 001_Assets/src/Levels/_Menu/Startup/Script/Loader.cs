/*
 * Records the name of the scene last requested through Goto and the one before it, and hands each
 * move to DortanorSceneLoader together with the Loading scene. LoaderStartup goes to the menu
 * without touching either record.
 */
using UnityEngine;

/// <summary>
/// 切换场景: 经过 Loading 场景 (相机淡入淡出), 记住当前与上一个关卡场景
/// </summary>
public static class Loader {

    public const string loadingScene = "Loading";
    public const string menuScene = "Menu";
    public const string gameScene = "Game";

    private static string level = "";
    private static string lastLevel = "";

    /// <summary>
    /// 启动后第一次进入菜单 (还没有关卡场景)
    /// </summary>
    public static void LoaderStartup() {
        Debug.Log("Loader LoaderStartup -> " + menuScene);
        DortanorSceneLoader.instance.LoadScene(loadingScene, menuScene);
    }

    public static void GotoMenu() {
        Goto(menuScene);
    }

    public static void GotoGame() {
        Goto(gameScene);
    }

    private static void Goto(string sceneName) {
        Debug.Log("Loader Goto " + level + " -> " + sceneName);
        // The old level is kept before being overwritten. After GotoMenu then GotoGame, GetLevel
        // gives "Game" and GetLastLevel gives "Menu".
        lastLevel = level;
        level = sceneName;
        DortanorSceneLoader.instance.LoadScene(loadingScene, sceneName);
    }

    public static string GetLevel() {
        return level;
    }

    public static string GetLastLevel() {
        return lastLevel;
    }
}
