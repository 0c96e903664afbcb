/*
 * Pairs a level star type with a name, and holds an icon sprite with its count display.
 */
using UnityEngine;

[System.Serializable]
public class GameViewCollectIconVO
{
    public LevelStarType type;
    public string nameStr;
}

public class GameViewCollectItem : MonoBehaviour
{
    public UISprite iconSpr;
    public UINum countLab;
}
