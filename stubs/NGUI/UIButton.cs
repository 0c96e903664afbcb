// Stand-in for NGUI's button (the NGUI package is not to be had here): a click runs its onClick list. NGUI's
// camera sends the "OnClick" message to the touched object; the host does the same with
// gameObject.SendMessage("OnClick"), which also reaches the game's own OnClick handlers on that object.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The object whose sprite shows the button's state (the button's own object unless set).</summary>
    public GameObject tweenTarget;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    string m_normalSprite;

    /// <summary>The sprite shown in the normal state: setting it shows it on the target's sprite at once.</summary>
    public string normalSprite
    {
        get { return m_normalSprite; }
        set
        {
            m_normalSprite = value;
            UISprite sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(value)) sprite.spriteName = value;
        }
    }

    void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    /// <summary>The click message: an enabled button runs its onClick delegates.</summary>
    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
