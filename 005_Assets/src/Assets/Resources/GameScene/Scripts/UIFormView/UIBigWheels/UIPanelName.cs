/// <summary>
/// 界面名 (UIManager.viewList 里的预制体名)
/// </summary>
public static class UIPanelName
{
    /// <summary>
    /// Each value equals its identifier; the string, not the field name, must match the prefab.
    /// </summary>
    public const string UIBigWheelBigWinPanel = "UIBigWheelBigWinPanel";
    public const string UIBigWheelBuyStarPanel = "UIBigWheelBuyStarPanel";
    public const string UIBigWheelHintPanel = "UIBigWheelHintPanel";
}
