// Stand-in for NGUI's widgets (the NGUI package is not to be had here): a label keeps its text, a sprite its
// sprite name. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}
