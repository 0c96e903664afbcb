// Stand-in for NGUI's label and text settings (the NGUI package is not to be had here): a label keeps its text and
// alignment. Nothing is drawn.

public class UILabel : UIWidget
{
    public string text = "";
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left }
}
