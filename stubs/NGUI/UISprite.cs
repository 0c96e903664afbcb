// Stand-in for NGUI's sprites, atlases and textures (the NGUI package is not to be had here): a sprite keeps its
// atlas, sprite name and fill amount, and takes its size from the atlas when made pixel-perfect. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";

    float m_fillAmount = 1f;

    /// <summary>How much of the sprite shows, 0 to 1.</summary>
    public float fillAmount
    {
        get { return m_fillAmount; }
        set { m_fillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>Whole pixels, and the size of the sprite as its atlas holds it (if the atlas has it).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (atlas == null) return;
        foreach (UISpriteData data in atlas.spriteList)
        {
            if (data.name != spriteName) continue;
            width = data.width;
            height = data.height;
            return;
        }
    }
}

/// <summary>An atlas: the sprites it holds, by name and size (the host fills them in as the atlas prefab holds them).</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISpriteData
{
    public string name = "";
    public int width;
    public int height;
}

/// <summary>A widget showing a whole texture.</summary>
public class UITexture : UIWidget
{
    /// <summary>The texture shown.</summary>
    public Texture mainTexture { get; set; }
}
