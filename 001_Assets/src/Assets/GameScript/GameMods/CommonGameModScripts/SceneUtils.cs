using UnityEngine;

/// <summary>
/// Which scene is loaded: the game scene (a run) or another one (menu, loading). Things that only make sense in a
/// run, such as registering materials with the LightingManager, ask it first.
/// </summary>
public static class SceneUtils
{
    public static bool IsCurrentSceneInGame()
    {
        return Application.loadedLevelName == Loader.gameScene;
    }
}
